using System;
using CALDATO;

namespace WebApplication2.Admin
{
	/// <summary>
	/// 网站主列表：修改网站主资料的入口，修改后也返回此页。
	/// </summary>
	public class UserSearchhweb : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["Role"]==null || Session["USERNAME"].ToString()=="" || Session["Role"].ToString()=="")
				Response.Redirect("login.aspx");
			else if (Array.IndexOf(Session["Role"].ToString().Split('#'), "4")<0 && Array.IndexOf(Session["Role"].ToString().Split('#'), "0")<0)
				Response.Redirect("NoAuthor.aspx");
			else if (!this.IsPostBack)
			{
				DataGrid1.DataSource=new ADOHelper().getDataset("select * from WebsiteHost order by id desc");
				DataGrid1.DataBind();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
