/*
 * Edits one AdvCount row chosen by the id request parameter, for sessions whose Role contains
 * token 10 or 0. The first request copies Quantity, ShowQuantity, money and IsPayment into the
 * form. Button1 writes all four back under the same id and returns to AdvCount.aspx, while Button2
 * returns without saving. The id is read from the request again on the postback, so it must stay
 * in the query string.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CALDATO;
    
namespace WebApplication2.Admin
{
	/// <summary>
	/// ModifAdvCount 的摘要说明。
	/// </summary>
	public class ModifAdvCount : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator3;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
	
	 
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
					if(_userrole[i].Equals("10")||_userrole[i].Equals("0"))
					{
						isRole=true;
						break;
					}					
				}
				if(isRole)
				{
					if (!this.IsPostBack)
					{
						// Request.Params searches the query string, form, cookies and server
						// variables; if no id is present the indexer gives null and ToString
						// throws.
						string id=Request.Params["id"].ToString();
						ADOHelper ado=new ADOHelper();
						SqlDataReader read=ado.getReader("select IsPayment,Quantity,ShowQuantity,money from AdvCount where id='"+id.Replace("'","''")+"'");
						if(read.Read())
						{
							this.TextBox1.Text=read["Quantity"].ToString();
							this.TextBox2.Text=read["ShowQuantity"].ToString();
							this.TextBox3.Text=read["money"].ToString();
							// IsPayment is used as a 1-based position in DropDownList1: a stored 1
							// selects the first item, 2 the second.
							this.DropDownList1.SelectedIndex=Convert.ToInt32(read["IsPayment"].ToString())-1;
						}
						// The reader is closed whether or not a row came back, and with no row the
						// form stays empty.
						read.Close();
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			string Quantity=this.TextBox1.Text;
			string ShowQuantity=this.TextBox2.Text;
			string mon=this.TextBox3.Text;
			string ispay=this.DropDownList1.SelectedValue;
			ADOHelper ado=new ADOHelper();
			// Every value, the numeric ones included, is written as a quoted string literal with
			// its single quotes doubled, so any type conversion is left to the database.
			ado.execSql("update AdvCount set IsPayment='"+ispay.Replace("'","''")+"', Quantity='"+Quantity.Replace("'","''")+"', ShowQuantity='"+ShowQuantity.Replace("'","''")+"', money='"+mon.Replace("'","''")+"' where id='"+Request.Params["id"].ToString().Replace("'","''")+"'");
			Response.Redirect("AdvCount.aspx");
				
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AdvCount.aspx");	
		}
	}
}
