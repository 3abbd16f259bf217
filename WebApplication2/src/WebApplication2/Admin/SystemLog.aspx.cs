/*
 * Shows the FinanceLogin log, newest first, twenty rows per page, to users whose role list
 * contains "19" or "0". Bind(page) is the one place that loads a page, counts all rows and
 * rewrites the page labels, the page dropdown and the four paging links. gopage and the dropdown
 * handler only work out a page number and pass it to Bind. Label1 (current page) and Label2 (page
 * count) carry that state between postbacks, so their text must stay numeric. ss builds the detail
 * links for the grid rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using CALDATO;

namespace WebApplication2.Admin
{
	/// <summary>
	/// SystemLog 的摘要说明。
	/// </summary>
	public class SystemLog : System.Web.UI.Page
	{

		/// <summary>
		/// Total page count as text, which gopage reads back as the last page.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Current page number as text, or "0" when the log is empty. gopage reads it back on each
		/// click.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.LinkButton LinkButton4;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
            {
                Response.Redirect("login.aspx");
            }
            else
            {
                // This is the same '#'-separated role code check as on the other admin pages, here
                // needing "19" or "0".
                string Role = Session["Role"].ToString();
                string[] roles = Role.Split('#');
                bool hasRight = false;
                for (int i = 0; i < roles.Length; i++)
                {
                    if (roles[i].Equals("19") || roles[i].Equals("0"))
                    {
                        hasRight = true;
                        break;
                    }
                }
                if (hasRight == true)
                {
                    if (!this.Page.IsPostBack)
                    {
                        // Bind runs first so that pageEnable sees the filled grid.
                        Bind(1);
                        pageEnable();
                    }
                }
                else
                {
                    Response.Redirect("NoAuthor.aspx");
                }
            }
          
		}

  

		/// <summary>
		/// Turns all four paging links off when the grid has no rows.
		/// </summary>
		private void pageEnable()
		{
			if(DataGrid1.Items.Count<=0)
			{			
				LinkButton1.Enabled =false;
				LinkButton2.Enabled =false;
				LinkButton3.Enabled =false;
				LinkButton4.Enabled =false;
			}
			
		}
	

		/// <summary>
		/// Returns the link target for a log row chosen by Affairs: "1" and "2" lead to two detail
		/// pages, and any other value gives "#". The trailing text closes a single-quoted attribute
		/// and adds target='_blank'. For example, ss("abc","1") gives UserWebDetail.aspx?name=abc'
		/// target='_blank, so the result only fits inside href='...'.
		/// </summary>
		public string ss(string ch,string Affairs)
		{
			switch(Affairs)
			{
				case "1":
					return "UserWebDetail.aspx?name="+ch+"' target='_blank";
				case "2":
					return "UserAdvDetail.aspx?name="+ch+"' target='_blank";
				default:
					return "#";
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
			this.LinkButton1.Click += new System.EventHandler(this.gopage);
			this.LinkButton2.Click += new System.EventHandler(this.gopage);
			this.LinkButton3.Click += new System.EventHandler(this.gopage);
			this.LinkButton4.Click += new System.EventHandler(this.gopage);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		//日志用户分页
		private void Bind(int record)
	
		{			int pageSize=20;
			
			int pageCount;
			// This is the zero-based first row of the page. Page 3 starts at row 40.
			int currentRow=(record -1)*pageSize;
			string conStr =ConfigurationSettings.AppSettings["ConnectionString"];
            using (SqlConnection conn = new SqlConnection(conStr))
            {
                SqlDataAdapter da = new SqlDataAdapter("select Affairs,UserName,AffairsType,DataAndTime,ip,Remarks,webPage,fromPage from FinanceLogin order by DataAndTime desc", conn);
                DataSet ds = new DataSet();
                // Fill skips currentRow rows of the sorted result and keeps at most pageSize rows,
                // in a table named "websit".
                da.Fill(ds, currentRow, pageSize, "websit");
                DataGrid1.DataSource = ds;
                DataGrid1.DataBind();
                conn.Close();
                // Fill opens and closes conn on its own, so the count query has to open it again.
                // The using block disposes it afterwards.
                SqlCommand cmd = new SqlCommand("select count(*) from FinanceLogin", conn);
                conn.Open();
                int count = (int)cmd.ExecuteScalar();
                // Ceiling division: 45 rows give 2 full pages with 5 left over, so 3 pages, while
                // 40 rows give exactly 2.
                pageCount = count % pageSize == 0 ? count / pageSize : count / pageSize + 1;
                Label2.Text = pageCount.ToString();
                if (DataGrid1.Items.Count > 0)
                {
                    Label1.Text = record.ToString();
                    Label3.Text = count.ToString();
                    this.DropDownList1.Items.Clear();
                    // The dropdown gets one entry per page, and the selected index is the current
                    // page minus one.
                    for (int j = 1; j <= int.Parse(this.Label2.Text); j++)
                    {
                        this.DropDownList1.Items.Add(j.ToString());
                    }
                    this.DropDownList1.SelectedIndex = int.Parse(this.Label1.Text) - 1;
                }
                else
                {
                    Label1.Text = "0";
                    Label3.Text = "0";
                    this.DropDownList1.Items.Clear();
                }
                // First and previous are off on page 1, and next and last are off on the final
                // page. With no rows pageCount is 0, so all four links are off.
                LinkButton1.Enabled = record <= 1 ? false : true;
                LinkButton2.Enabled = record <= 1 ? false : true;
                LinkButton3.Enabled = record < pageCount ? true : false;
                LinkButton4.Enabled = record < pageCount ? true : false;
            }
		
		}
//点击分页按钮时改变页码
		private void gopage(object sender, System.EventArgs e)
		{
			int currentpage=System.Convert.ToInt32(Label1.Text);
			int allpage=System.Convert.ToInt32(Label2.Text);
			// The CommandArgument values set on the links pick the move, and "frist" must be
			// matched with that exact spelling. Any other value reloads the current page.
			switch(((LinkButton)sender).CommandArgument)
			{
				case "pre":
					// These bounds keep pre and next within 1 to allpage.
					if(currentpage>1)
						currentpage--;
					break;
				case "next":
					if(currentpage<allpage)
						currentpage++;
					break;
				case "frist":
					currentpage=1;
					break;
				case "end":
					currentpage=allpage;
					break;
			}
			Bind(currentpage);
		}
		//选择页码跳转到相应页
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The item text is the page number itself.
			Bind(int.Parse(DropDownList1.SelectedItem.Text));
			
		}
	}
}
