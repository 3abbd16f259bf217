/*
 * Lets a signed-in user whose role list allows it write a news item and insert it into the News
 * table. Page_Load checks the session and role codes on every request, and on the first request it
 * picks the first news type, which hides the receiver panel pl. Choosing the fifth news type shows
 * pl. Its visibility then decides both whether a receiver is required and whether the receiver
 * fields are saved. The save handler checks content, title and receiver in that order, stops at
 * the first failure with a browser alert, and otherwise adds one row through a data adapter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CALDATO;

namespace WebApplication2.Admin
{
	public class NewsAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Its selected value is saved as NewsType, and the option at index 4 is the one that
		/// reveals pl.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
      
		protected System.Web.UI.WebControls.TextBox Txtnewtitle;
		protected System.Web.UI.WebControls.TextBox Txtreceive;
		/// <summary>
		/// pl's Visible flag is the only state linking the news type choice to validation and to
		/// which columns get saved.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pl;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTable tb;
		protected System.Web.UI.WebControls.Button Button1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            // A missing or empty USERNAME or Role in the session sends the user to login before
            // any other work is done.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
            {
                Response.Redirect("login.aspx");
            }
            else
            {
                string Role = Session["Role"].ToString();
                // Role holds codes separated by '#', and access needs one code equal to "15" or
                // "0". Whole codes are compared, so "3#15" passes and "150" does not.
                string[] roles = Role.Split('#');
                bool hasRight = false;
                for (int i = 0; i < roles.Length; i++)
                {
                    if (roles[i].Equals("15") || roles[i].Equals("0"))
                    {
                        hasRight = true;
                        break;
                    }
                }
                if (hasRight == true)
                {
                    if (!this.Page.IsPostBack)
                    {
                        // Index 0 is never index 4, so on first load pl always starts hidden.
                        RadioButtonList1.SelectedIndex = 0;
                        if (RadioButtonList1.Items[4].Selected)
                        {
                            pl.Visible = true;
                        }
                        else
                        {
                            pl.Visible = false;
                        }
                    }
                }
                else
                {
                    Response.Redirect("NoAuthor.aspx");
                }
            }
       
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load runs only because InitializeComponent attaches it to Load, together with the
		/// two control handlers.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			
	
			// The content is read from the raw request instead of a server control, so
			// Request.Params finds it whether it comes from the form or the query string.
			if(Request.Params["content"]==null || Request.Params["content"]=="")
			{
				Response.Write("<script>alert(\"请输入新闻内容！！\")</script>");
			}
			else if(Txtnewtitle.Text==null ||  Txtnewtitle.Text=="")
			{
				Response.Write("<script>alert(\"请输入新闻标题！！\")</script>");
			}
      else if ((Txtreceive.Text == null && pl.Visible == true) || (Txtreceive.Text == "" && pl.Visible == true))
    {
        Response.Write("<script>alert(\"请输入接收者账号！！\")</script>");
    }
			else{
        ADOHelper ADO = new ADOHelper();
				DateTime CurTime =DateTime.Now;
				string Texttitle=Txtnewtitle.Text;
				string ToUserName=Txtreceive.Text.Trim();
				string ToAffairs=DropDownList1.SelectedValue;
				string Username=Session["USERNAME"].ToString();
				string NewsType=RadioButtonList1.SelectedValue;
				
				// The text is HTML-encoded here, and NewsManage reverses this with HtmlDecode when
				// it loads the record for editing.
				string Contents= Server.HtmlEncode(Request.Params["content"]);
				// The date is stored as short date text built from the server's local time in the
				// current culture.
				string AddTima=CurTime.ToShortDateString();
				//新闻信息保存到数据库
				SqlConnection conn =new SqlConnection(ADOHelper.ConnectionString());
				// Fill reads the whole News table here, which gives NewRow the table's column
				// schema.
				SqlDataAdapter da =new SqlDataAdapter("select * from News ",conn);
				// Opening the connection first keeps it open across Fill and Update, because Fill
				// leaves an already-open connection open.
				conn.Open();
				DataSet myDataSet = new DataSet();
				da.Fill(myDataSet);
				// The builder attaches to da and generates the INSERT that Update runs for the new
				// row, so it must be created before Update.
				SqlCommandBuilder scb =new SqlCommandBuilder(da);
				DataRow dr =myDataSet.Tables[0].NewRow();
				dr["Title"]=Texttitle;
				// Every new item starts with Appearance 1, Affairs 3 and zero hits.
				dr["Appearance"]=1;
				dr["UserName"]=Username;
				if(pl.Visible ==true)
				{
					dr["ToUserName"]=ToUserName;
					dr["ToAffairs"]=ToAffairs;
				}
				dr["Affairs"]=3;
				dr["NewsType"]=NewsType;
				dr["Contents"]=Contents;
				dr["AddTima"]=AddTima;
				dr["hits"]=0;
				myDataSet.Tables[0].Rows.Add(dr);
				// DataTable.ToString returns the table name that Fill gave the table, so Update
				// writes the single pending row of that table.
				da.Update(myDataSet,myDataSet.Tables[0].ToString());
				conn.Close();
				//保存到数据库结束
				Response.Write("<script>alert(\"新闻成功添加！\")</script>");
				// Only the two text boxes and the type selection are reset here. pl keeps whatever
				// visibility it had.
				Txtnewtitle.Text="";
			    Txtreceive.Text="";
				RadioButtonList1.SelectedIndex=0;
			}
		}

		/// <summary>
		/// Keeps pl in step with the type selection whenever it changes on a postback.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.Items[4].Selected)
			{
				pl.Visible= true;
			}
			else
			{
				pl.Visible= false;
			}
		
		}
	}
}
