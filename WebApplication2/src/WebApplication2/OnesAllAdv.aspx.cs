/*
 * On the first request, lists the AdvDetailed rows whose AdvListId equals the advid request value
 * and shows in Label1 how many rows were bound. Button1 sends the user back to the page they came
 * from.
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
	/// OnesAllAdv 的摘要说明。
	/// </summary>
	public class OnesAllAdv : System.Web.UI.Page
	{
	

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
   
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				string aid= Request.Params["advid"].ToString();
            ADOHelper ADO = new ADOHelper();
				SqlDataAdapter da =new SqlDataAdapter("select * from AdvDetailed where AdvListId=@aid",ADO.conn);
				// advid goes in as a SqlParameter instead of being joined into the query text.
				da.SelectCommand.Parameters.Add(new SqlParameter("@aid",aid));
				DataSet ds =new DataSet();
				da.Fill(ds);
				DataGrid1.DataSource=ds;
				DataGrid1.DataBind();
				// Label1 shows the number of grid items bound, or "0" when none match.
				if(DataGrid1.Items.Count>0)
				{
					this.Label1.Text=DataGrid1.Items.Count.ToString();
				}
				else
				{
					this.Label1.Text="0";
				}
				
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Redirects to the referring page's address taken from the request headers.
			Response.Redirect(Request.UrlReferrer.ToString());
		}
	}
}
