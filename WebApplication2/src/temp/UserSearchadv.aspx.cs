/*
 * Lists AdvHost rows in a DataGrid, 20 per page, with filters for username, name, type, state and
 * a registration date range. A row can be deleted, or opened in the edit page. The WHERE text and
 * the four search values live in ViewState, so paging, jumping and sorting postbacks rebuild the
 * same query through Bind. Bind adds the parameters through AddSearchParameters. Page_Load checks
 * the session and role before the first bind and fills the date dropdowns once.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
namespace temp
{
	/// <summary>
	/// UserSearchadv 的摘要说明。
	/// </summary>
	public class UserSearchadv : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.DropDownList dpyear1;
		protected System.Web.UI.WebControls.DropDownList dpmonth1;
		protected System.Web.UI.WebControls.DropDownList dpday1;
		protected System.Web.UI.WebControls.DropDownList dpyear2;
		protected System.Web.UI.WebControls.DropDownList dpmonth2;
		protected System.Web.UI.WebControls.DropDownList dpday2;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.LinkButton LinkButton4;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.DropDownList dptype;
		protected System.Web.UI.WebControls.DropDownList dpstate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;	
		/// <summary>
		/// These ViewState-backed values survive postbacks. The search getters return "" when
		/// unset, so before any search the LIKE parameters are "%%".
		/// </summary>
		private String cmdstr { get { return (String)ViewState["cmdstr"]; } set { ViewState["cmdstr"]=value; } }
		private String searchUserName { get { return (String)ViewState["searchUserName"] ?? ""; } set { ViewState["searchUserName"]=value; } }
		private String searchName { get { return (String)ViewState["searchName"] ?? ""; } set { ViewState["searchName"]=value; } }
		private String searchDate1 { get { return (String)ViewState["searchDate1"] ?? ""; } set { ViewState["searchDate1"]=value; } }
		private String searchDate2 { get { return (String)ViewState["searchDate2"] ?? ""; } set { ViewState["searchDate2"]=value; } }
		public String cmd_str
		{
			get
			{
				return cmdstr;
			}
			set
			{
				cmdstr=value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
				Response.Redirect("login.aspx"); 
			else{
				
				string sRole=Session["Role"].ToString();
				string[] sRoles=sRole.Split(new char[] {'#'});
				bool isValidRole=false;
				for(int i=0;i<sRoles.Length;i++)
					if( sRoles[i].Equals("2") || sRoles[i].Equals("0") )
				{
					isValidRole=true;
					break;
				}
				if( isValidRole )
				{
					if(!Page.IsPostBack)
					{
						// An empty clause selects every row; the search parameters are still added
						// but not referenced.
						cmd_str="";
						Bind(1,cmd_str);

						Label3.Visible=false;
						dpdatebind();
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
		/// record is a 1-based page number, so page 3 gives startRow 40. Fill with a start record
		/// keeps only the 20 rows from that offset, and the adapter opens and closes the connection
		/// itself.
		/// </summary>
		private void Bind(int record,string cmdtext)
		{	
			int pagesize=20;
			int pagenum;
			int startRow=(record-1)*pagesize;
			string connectionString = ConfigurationSettings.AppSettings["ConnectionString"];
			SqlConnection conn=new SqlConnection(connectionString);
			SqlDataAdapter adp=new SqlDataAdapter("select * from AdvHost"+cmdtext,conn);
			AddSearchParameters(adp.SelectCommand);
			DataSet ds=new DataSet();
			adp.Fill(ds,startRow,pagesize,"websit");
			DataGrid1.DataSource=ds;
			DataGrid1.DataBind();
			conn.Close();
			// The count uses cmd_str, not cmdtext, so a sort's ORDER BY is left out. This new
			// command needs its own copy of the parameters.
			SqlCommand getcountcmd=new SqlCommand("select count(*) from AdvHost"+cmd_str,conn);
			AddSearchParameters(getcountcmd);
			conn.Open();
			int reccount=(int)getcountcmd.ExecuteScalar();
			conn.Close();
			// This is a ceiling division: 45 rows give 3 pages, 40 give 2, and 0 give 0.
			if(reccount%pagesize==0)
				pagenum=reccount/pagesize;
			else
				pagenum=(reccount/pagesize)+1;
			this.Label2.Text=pagenum.ToString();
			if(DataGrid1.Items.Count>0)
			{
			Label1.Text=record.ToString();
			Label4.Text=reccount.ToString();
			// The jump list is rebuilt to hold 1..pagenum, and the current page is selected at
			// index record-1.
			DropDownList1.Items.Clear();
			for(int i=1;i<=int.Parse(Label2.Text);i++)
				DropDownList1.Items.Add(i.ToString());
			DropDownList1.SelectedIndex=int.Parse(Label1.Text)-1;
			}
			else
			{
			Label1.Text="0";
			Label4.Text="0";
			DropDownList1.Items.Clear();
			}
			// First and previous need a page before this one, and next and last need one after it.
			// With 0 pages, all four are disabled.
			LinkButton1.Enabled=(record<=1?false:true);
			LinkButton2.Enabled=(record<=1?false:true);
			LinkButton3.Enabled=(record<pagenum?true:false);
			LinkButton4.Enabled=(record<pagenum?true:false);
		}
		private void AddSearchParameters(SqlCommand cmd)
		{
			// Values are wrapped for a substring match, so "abc" becomes "%abc%". Dates are passed
			// as text.
			cmd.Parameters.Add("@UserName",SqlDbType.NVarChar).Value="%"+searchUserName+"%";
			cmd.Parameters.Add("@Name",SqlDbType.NVarChar).Value="%"+searchName+"%";
			cmd.Parameters.Add("@RegDate1",SqlDbType.NVarChar).Value=searchDate1;
			cmd.Parameters.Add("@RegDate2",SqlDbType.NVarChar).Value=searchDate2;
		}
		/// <summary>
		/// 翻页
		/// </summary>
		private void gopage(object sender, System.EventArgs e)
		{
			// The current page and page count are read back from the labels that Bind filled.
			int currpage = System.Convert.ToInt32(Label1.Text);
			int pagenum=System.Convert.ToInt32(Label2.Text);
			string flag = ((LinkButton)sender).CommandArgument;			
			// An argument that matches no case leaves the page unchanged.
			switch(flag)
			{
				case "pre":
					if(currpage>1)
						currpage-=1;
					break;
				case "next":
					if(currpage<pagenum)
						currpage+=1;
					break;
				// The case label is spelled "frist", and the button's CommandArgument has to use
				// that same spelling.
				case "frist" :
					currpage=1;
					break;
				case "end":
					currpage=pagenum;
					break;				
			}
			// Paging rebinds with the stored clause only, so a sort applied earlier is not carried
			// over.
			Bind(currpage,cmd_str);
		}

		/// <summary>
		/// 设置上下页按钮状态
		/// </summary>
		private void pageEnable()
		{
			// An empty grid disables all four paging links.
			if(DataGrid1.Items.Count<=0)
			{
			LinkButton1.Enabled=false;
			LinkButton2.Enabled=false;
			LinkButton3.Enabled=false;
			LinkButton4.Enabled=false;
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
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.DataGrid1.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_ItemCommand);
			this.DataGrid1.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.DataGrid1_SortCommand);
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.LinkButton1.Click += new System.EventHandler(this.gopage);
			this.LinkButton2.Click += new System.EventHandler(this.gopage);
			this.LinkButton3.Click += new System.EventHandler(this.gopage);
			this.LinkButton4.Click += new System.EventHandler(this.gopage);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Returns true when every character is numeric, and true for an empty string.
		/// </summary>
		private bool isnumber(string str)
		{
			int len=str.Length;
			for(int i=0;i<len;i++)
			{
				if(!char.IsNumber(str[i]))
					return false;
			}
			return true;
		}
		private void DataGrid1_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			CALDATO.ADOHelper db_sql=new CALDATO.ADOHelper();
			if(e.CommandName.ToLower()=="delete")
			{
			// DataKeys is indexed by the row's position on the current page and gives that row's
			// key.
			Int32 id=Int32.Parse(DataGrid1.DataKeys[e.Item.ItemIndex].ToString());
			
			db_sql.execSql("delete from AdvHost where id='"+id+"'");
				// After a delete the list goes back to page 1.
				Bind(1,cmd_str);
			}
			else if(e.CommandName.ToLower()=="modif")
			{
			// The username is looked up by key and URL-encoded for the edit page's query string.
			string username=db_sql.getDataset("select UserName from AdvHost where id='"+DataGrid1.DataKeys[e.Item.ItemIndex].ToString()+"'").Tables[0].Rows[0]["UserName"].ToString();
			Response.Redirect("ModifyAdvUserDetail.aspx?name="+Server.UrlEncode(username));
			}
		}
		private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			ImageButton delbtn=(ImageButton)e.Item.FindControl("deleteBtn");
			// Items without the button, such as the header, return null from FindControl, so the
			// null check is needed.
			if(delbtn!=null)
				delbtn.Attributes.Add("onclick","return confirm('确认要删除吗？');");
		}

		private bool noRecord()
		{
			if(DataGrid1.Items.Count>0)
				return false;
			else
				return true;
		}
		private void DataGrid1_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
		{
			// Sorting is always descending on the column's SortExpression and starts again from
			// page 1.
			Bind(1,cmd_str+" order by "+e.SortExpression + " desc");
		}

		private void dpdatebind()
		{
			System.DateTime now=System.DateTime.Now;
			System.DateTime next=now.AddDays(1);
			// Each "--" item carries a default value. Leaving all six dropdowns at "--" searches
			// from 2004-1-1 through tomorrow's date.
			dpyear1.Items.Add("--");
			dpyear1.Items[0].Value="2004";
			dpyear2.Items.Add("--");
			dpyear2.Items[0].Value=next.Year.ToString();

			dpmonth1.Items.Add("--");
			dpmonth1.Items[0].Value="1";
			dpmonth2.Items.Add("--");
			dpmonth2.Items[0].Value=next.Month.ToString();

			dpday1.Items.Add("--");
			dpday1.Items[0].Value="1";
			dpday2.Items.Add("--");
			dpday2.Items[0].Value=next.Day.ToString();
			
			// Years run from 2004 to the current year, and days run 1..31 whatever the month.
			for(int i=2004;i<=now.Year;i++)
			{
				dpyear1.Items.Add(i.ToString());
				dpyear2.Items.Add(i.ToString());
			}
			for(int i=1;i<=12;i++)
			{
				dpmonth1.Items.Add(i.ToString());
				dpmonth2.Items.Add(i.ToString());
			}
			for(int i=1;i<=31;i++)
			{
				dpday1.Items.Add(i.ToString());
				dpday2.Items.Add(i.ToString());
			}
		}
		private void Button2_Click(object sender, System.EventArgs e)
		{
			CALDATO.ADOHelper db_sql=new CALDATO.ADOHelper();
			string UserName=CALDATO.ADOHelper.inputText(TextBox2.Text);
			string Name=CALDATO.ADOHelper.inputText(TextBox4.Text);
			string type=dptype.SelectedValue;
			string state=dpstate.SelectedValue;
			string date1=CALDATO.ADOHelper.inputText(dpyear1.SelectedValue+"-"+dpmonth1.SelectedValue+"-"+dpday1.SelectedValue);
			string date2=CALDATO.ADOHelper.inputText(dpyear2.SelectedValue+"-"+dpmonth2.SelectedValue+"-"+dpday2.SelectedValue);
			searchUserName=UserName;
			searchName=Name;
			searchDate1=date1;
			searchDate2=date2;
			// type and state are appended directly after their column names, so each dropdown
			// value must hold its own operator and operand.
			cmd_str=" where UserName like @UserName and Name like @Name  and UserType "+type+" and Appearance "+state+" and RegDate>=@RegDate1 and  RegDate<=@RegDate2";
			Bind(1,cmd_str);	
			// Label3 is shown when the search returns no rows.
			Label3.Visible=noRecord();
		}

		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{	
			// Each item's text is its page number, as Bind fills them.
			Bind(int.Parse(DropDownList1.SelectedItem.Text),cmd_str);		
		}
	}
}
