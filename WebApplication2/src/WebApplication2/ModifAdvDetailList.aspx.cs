/*
 * Edits one AdvDetailed row, found by the getid request parameter, for sessions whose Role
 * contains token 9 or 0. The first request fills the form from that row, but hands over to
 * check_advdetail.aspx when its AcceptAppearance is 3. On save, btnok_Click looks up the AdvType
 * of the parent AdvList row and passes it, with the form's size, image, url and format, to
 * ADOHelper.JsFile. It then writes the form back through a data adapter and shows an alert
 * pointing to AdvDetailList.aspx.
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
namespace WebApplication2
{
	/// <summary>
	/// ModifAdvDetailList 的摘要说明。
	/// </summary>
	public class ModifAdvDetailList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox Textbox4;
		protected System.Web.UI.WebControls.TextBox Textbox5;
		protected System.Web.UI.WebControls.TextBox Textbox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox8; 
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.HtmlControls.HtmlInputText date;
		protected System.Web.UI.WebControls.Button btnok;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["Role"]==null || Session["USERNAME"].ToString()=="" || Session["Role"].ToString()=="")
			{
				Response.Redirect("login.aspx");
			}
			else
			{
				string _role=Session["Role"].ToString();
				string[] _userrole=_role.Split('#'); 
				bool isRole=false;
				for (int i=0;i<_userrole.Length;i++)
				{
					if(_userrole[i].Equals("9")||_userrole[i].Equals("0"))
					{
						isRole=true;
						break;
					}					
				}
				if(isRole)
				{
					if (!this.IsPostBack)
					{
						string id=Request.Params["getid"].ToString();  //广告详细id
						ADOHelper ado=new ADOHelper();

						DataSet myds=ado.getDataset("select * from AdvDetailed where id='"+id.Replace("'","''")+"'");
						if(myds.Tables[0].Rows.Count==0)
							ADOHelper.alertmsg("数据不存在！","AdvDetailList.aspx");
						// Rows whose AcceptAppearance is 3 are not edited here; Response.Redirect
						// ends this response before the form is filled.
						if(myds.Tables[0].Rows[0]["AcceptAppearance"].ToString()=="3"){
							Response.Redirect("check_advdetail.aspx?id="+id);
						}

						// Both drop-downs treat the stored code as a 1-based item position, e.g.
						// AcceptAppearance 2 selects index 1.
						DropDownList2.SelectedIndex=Convert.ToInt32(myds.Tables[0].Rows[0]["AcceptAppearance"].ToString())-1;
						Label4.Text=myds.Tables[0].Rows[0]["AdvListId"].ToString();						//广告id
						Label5.Text=myds.Tables[0].Rows[0]["AdvUserName"].ToString();						//广告用户名
						TextBox3.Text=myds.Tables[0].Rows[0]["AdvTitle"].ToString();						//广告标题
						DropDownList1.SelectedIndex=Convert.ToInt32(myds.Tables[0].Rows[0]["Format"].ToString())-1;
						Textbox4.Text=myds.Tables[0].Rows[0]["width"].ToString();							//宽度
						Textbox5.Text=myds.Tables[0].Rows[0]["height"].ToString();							//高度
						Textbox6.Text=myds.Tables[0].Rows[0]["url"].ToString();							//url广告有效链接
						TextBox7.Text=myds.Tables[0].Rows[0]["UrlParameter"].ToString();					//传递参数
						TextBox8.Text=myds.Tables[0].Rows[0]["ImgAddress"].ToString();						//图片地址
						date.Value=myds.Tables[0].Rows[0]["AddData"].ToString();							//添加时间
						// IsMake is parsed as a boolean from its text, e.g. "True"; true selects
						// the second radio item and false the first.
						if(Convert.ToBoolean(myds.Tables[0].Rows[0]["IsMake"].ToString()))
						{
							RadioButtonList1.SelectedIndex=1;
						}
						else
						{
							RadioButtonList1.SelectedIndex=0;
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
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnok.Click += new System.EventHandler(this.btnok_Click);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnok_Click(object sender, System.EventArgs e)
		{
			ADOHelper ado=new ADOHelper();
			string id=Request.Params["getid"].ToString();
			// The format is parsed before any database work, so a non-numeric value aborts the
			// save with nothing changed.
			int advFormat=Convert.ToInt32(DropDownList1.SelectedValue);

			SqlDataReader read=ado.getReader("select AdvListId from AdvDetailed where id='"+id.Replace("'","''")+"'");
			if(!read.Read())
			{
				read.Close();
				ADOHelper.alertmsg("数据不存在！","AdvDetailList.aspx");
			}
			string advlistid=read["AdvListId"].ToString();
			read.Close();
			// The detail row stores only its parent id, so the ad type takes a second query on
			// AdvList.
			read=ado.getReader("select AdvType from AdvList where id='"+advlistid.Replace("'","''")+"'");
			read.Read();
			int advType=Convert.ToInt32(read["AdvType"].ToString());
			read.Close();

			//重排,重新生成,并得到当前广告ID传到广告弹出页面
			ADOHelper.JsFile(Convert.ToInt32(Textbox4.Text),Convert.ToInt32(Textbox5.Text),TextBox8.Text,Textbox6.Text,advFormat,advType,id);

			// JsFile has already parsed the width and height boxes to int, so non-numeric sizes
			// stop the save before the row is touched.
			string AcceptAppearance=DropDownList2.SelectedValue;
			string AdvTitle=TextBox3.Text;
			string Format=DropDownList1.SelectedValue;
			string width=Textbox4.Text;
			string height=Textbox5.Text;
			string url=Textbox6.Text;
			string UrlParameter=TextBox7.Text;
			string ImgAddress=TextBox8.Text;
			string AddData=date.Value;
			string IsMake=RadioButtonList1.SelectedValue;

			SqlConnection conn=ado.conn;
			conn.Open();

			DataSet mydataset=new DataSet();
			SqlDataAdapter myadapter=new SqlDataAdapter("select * from AdvDetailed  where id='"+id.Replace("'","''")+"'",conn);
			myadapter.Fill(mydataset,"new");
			// The builder is never read but must exist: it attaches to myadapter and generates the
			// UPDATE that Update runs, which needs the select to return the table's primary key.
			SqlCommandBuilder mybuilder=new SqlCommandBuilder(myadapter);
			DataRow dr=mydataset.Tables[0].Rows[0];
			dr.BeginEdit();
			dr["AcceptAppearance"]=AcceptAppearance;					//审核
			// The radio value goes through a byte conversion, so it must be numeric text such as
			// "0" or "1".
			dr["IsMake"]=Convert.ToByte(IsMake);						//是否生成
			dr["AdvTitle"]=AdvTitle;									//广告标题
			dr["Format"]=Format;										//广告类型
			dr["width"]=width;											//广告宽
			dr["height"]=height;										//广告高
			dr["url"]=url;												//广告url
			dr["UrlParameter"]=UrlParameter;							//url参数
			dr["ImgAddress"]=ImgAddress;								//图片地址
			dr["AddData"]=AddData;										//广告添加时间
			dr.EndEdit();  
			// Update sends only the edited row back, matched by the same id.
			myadapter.Update(mydataset,"new");
            
			conn.Close();		
			ADOHelper.alertmsg("修改完成！","AdvDetailList.aspx");
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AdvDetailList.aspx");
		}
	}
}
