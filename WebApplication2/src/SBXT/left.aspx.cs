/*
 * Checks the session on each load. A signed-in visitor sees the stored user name in lblUser, and a
 * visitor without a non-empty USERNAME is redirected to login.aspx; unlike the admin pages, Role
 * is not examined.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CALDATO;

namespace SBXT
{
	/// <summary>
	/// left 的摘要说明。
	/// </summary>
	public class left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList DataList1;
		protected System.Web.UI.WebControls.Label lblUser;
		protected System.Web.UI.WebControls.DataList DataList2;
		protected System.Web.UI.WebControls.DataList DataList3;
		protected System.Web.UI.WebControls.DataList DataList4;
		protected System.Web.UI.WebControls.DataList DataList5;
		protected System.Web.UI.WebControls.DataList DataList6;
	 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["USERNAME"].ToString()=="") 
			{
				Response.Redirect("login.aspx"); 
			}
			else 
			{
				// The else branch keeps ToString off a null session entry, and with no IsPostBack
				// test the label is refreshed on postbacks too.
				this.lblUser.Text=Session["USERNAME"].ToString();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
