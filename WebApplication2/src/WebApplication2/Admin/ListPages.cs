/*
 * Gives each admin list page the same load step. A session lacking a user name or role goes to
 * login.aspx. A session whose '#'-separated role list holds neither the page's role code nor "0"
 * goes to NoAuthor.aspx. Otherwise, on the first (non-postback) load, the page's fixed query fills
 * DataGrid1. Subclasses only choose the role code and query through the protected constructor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CALDATO;

namespace WebApplication2.Admin
{
	/// <summary>
	/// 列表页：检查登录和角色，然后把查询结果绑定到 DataGrid1。
	/// 查询中的 @id 取自请求参数 id。
	/// </summary>
	public class ListPage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		private readonly string role;
		private readonly string sql;

		protected ListPage(string role, string sql)
		{
			this.role=role;
			this.sql=sql;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["Role"]==null || Session["USERNAME"].ToString()=="" || Session["Role"].ToString()=="")
				Response.Redirect("login.aspx");
			else if (Array.IndexOf(Session["Role"].ToString().Split('#'), role)<0 && Array.IndexOf(Session["Role"].ToString().Split('#'), "0")<0)
				Response.Redirect("NoAuthor.aspx");
			else if (!this.IsPostBack)
			{
				ADOHelper ado=new ADOHelper();
				SqlDataAdapter da=new SqlDataAdapter(sql,ado.conn);
				// Every query gets @id, even those that never use it, and a request without id
				// sends an empty string rather than null.
				da.SelectCommand.Parameters.Add(new SqlParameter("@id",Request.Params["id"]==null ? "" : Request.Params["id"]));
				DataSet ds=new DataSet();
				da.Fill(ds);
				DataGrid1.DataSource=ds;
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

	/// <summary>网站主列表，修改网站主资料后返回此页。</summary>
	public class UserSearchhweb : ListPage
	{
		public UserSearchhweb() : base("4", "select * from WebsiteHost order by id desc") {}
	}

	/// <summary>广告列表，修改广告后返回此页。</summary>
	public class AdvList : ListPage
	{
		public AdvList() : base("8", "select * from AdvList order by id desc") {}
	}

	/// <summary>广告明细列表，修改广告明细后返回此页。</summary>
	public class AdvDetailList : ListPage
	{
		public AdvDetailList() : base("9", "select * from AdvDetailed order by id desc") {}
	}

	/// <summary>待审核的广告明细（只读）。</summary>
	public class check_advdetail : ListPage
	{
		public check_advdetail() : base("9", "select * from AdvDetailed where id=@id") {}
	}

	/// <summary>广告统计列表，修改统计后返回此页。</summary>
	public class AdvCount : ListPage
	{
		public AdvCount() : base("10", "select * from AdvCount order by id desc") {}
	}

	/// <summary>广告结算列表，结算后返回此页。</summary>
	public class AdvFinance : ListPage
	{
		/// <summary>
		/// Same query as AdvList, but guarded by role "7" instead of "8".
		/// </summary>
		public AdvFinance() : base("7", "select * from AdvList order by id desc") {}
	}
}
