/*
 * Lets users whose role list holds "16" or "0" search, page, edit and delete rows of the News
 * table. The search handler builds a WHERE clause from the filter dropdowns and date pickers and
 * keeps it in ViewState as cmd_str. Bind appends that clause to both the page query and the row
 * count, so paging keeps the filter across postbacks. The edit command copies a row into Panel1
 * and records its key through getid, and the modify button later uses that key to write the
 * changes back.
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
namespace WebApplication2
{
	/// <summary>
	/// NewsManage 的摘要说明。
	/// </summary>
	public class NewsManage : System.Web.UI.Page
	{
      

		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.DropDownList dpyear1;
		protected System.Web.UI.WebControls.DropDownList dpmonth1;
		protected System.Web.UI.WebControls.DropDownList dpday1;
		protected System.Web.UI.WebControls.DropDownList dpyear2;
		protected System.Web.UI.WebControls.DropDownList dpmonth2;
		protected System.Web.UI.WebControls.DropDownList dpday2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList3;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.ImageButton ImgButton3;
		protected System.Web.UI.WebControls.TextBox Txtnewtitle;
		protected System.Web.UI.WebControls.RadioButtonList rdnewstate;
		protected System.Web.UI.WebControls.RadioButtonList rdnewtype;
		protected System.Web.UI.WebControls.Button btnmodif;
        protected System.Web.UI.HtmlControls.HtmlInputHidden content;
        /// <summary>
        /// The filter is stored in ViewState so it survives postbacks. It stays null until
        /// Page_Load sets it to "", and "" leaves Bind's queries unfiltered.
        /// </summary>
        private string cmdstr { get { return (string)ViewState["cmdstr"]; } set { ViewState["cmdstr"] = value; } }
        public string cmd_str
        {
            get { return cmdstr; }
            set { cmdstr = value; }
        }
        protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.LinkButton LinkButton4;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList4;
		protected System.Web.UI.WebControls.Panel pl1;
		protected System.Web.UI.WebControls.Panel pl2;
		protected System.Web.UI.WebControls.TextBox Txtreceive;
		protected System.Web.UI.WebControls.DropDownList Dropdownlist5;
        protected System.Web.UI.WebControls.Panel pl;
        protected System.Web.UI.HtmlControls.HtmlTable tb;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        /// <summary>
        /// Holds the key of the row last chosen by edit or delete. It is kept in ViewState because
        /// btnmodif_Click runs on a later postback.
        /// </summary>
        private string id { get { return (string)ViewState["id"]; } set { ViewState["id"] = value; } }
        public string getid
        {
            get { return id; }
            set { id = value; }
        }
   
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
            {
                Response.Redirect("login.aspx");
            }
            else
            {
                string Role = Session["Role"].ToString();
                string[] roles = Role.Split('#');
                bool hasRight = false;
                for (int i = 0; i < roles.Length; i++)
                {
                    if (roles[i].Equals("16") || roles[i].Equals("0"))
                    {
                        hasRight = true;
                        break;
                    }
                }
                if (hasRight == true)
                {
                    if (!this.Page.IsPostBack)
                    {
                        // This must be set before Bind(1), because Bind concatenates cmd_str into
                        // its SQL.
                        cmd_str = "";
                        this.Label3.Visible = false;
                        dpdatebind();
                        // The grid is still empty at this point. Bind then sets all four links
                        // again from the page numbers.
                        pageEnable();
                        Bind(1);
                        // Panel1, the edit form, starts hidden, so the list view shows first.
                        Panel1.Visible = false;
                    }
                }
                else
                {
                    Response.Redirect("NoAuthor.aspx");
                }
            }
               

		}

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

		//新闻分页
		private void Bind(int record)
		{
			// This is the same paging scheme as the log page: twenty rows per page, with the page
			// number, count and links rewritten on each call.
			int pageSize=20;
			
			int pageCount;
			int currentRow=(record -1)*pageSize;
			string conStr =ConfigurationSettings.AppSettings["ConnectionString"];
            using (SqlConnection conn = new SqlConnection(conStr))
            {
                // cmd_str is either empty or starts with a space and "where", as in " where
                // NewsType =1 and ...". The count query appends the same text, so the pages and
                // the total agree.
                SqlDataAdapter da = new SqlDataAdapter("select * from News" + cmd_str, conn);
                DataSet ds = new DataSet();
                // Fill skips (record-1)*20 rows and keeps at most 20, so page 2 shows rows 21 to
                // 40.
                da.Fill(ds, currentRow, pageSize, "websit");
                DataGrid1.DataSource = ds;
                DataGrid1.DataBind();
                conn.Close();
                SqlCommand cmd = new SqlCommand("select count(*) from News" + cmd_str, conn);
                conn.Open();
                int count = (int)cmd.ExecuteScalar();
                // Ceiling division: 41 rows give 2 full pages with 1 left over, so 3 pages.
                pageCount = count % pageSize == 0 ? count / pageSize : count / pageSize + 1;
                Label2.Text = pageCount.ToString();
                if (DataGrid1.Items.Count > 0)
                {
                    Label1.Text = record.ToString();
                    Label4.Text = count.ToString();
                    this.DropDownList4.Items.Clear();
                    for (int j = 1; j <= int.Parse(this.Label2.Text); j++)
                    {
                        this.DropDownList4.Items.Add(j.ToString());
                    }
                    // The selected dropdown entry follows the current page, one entry per page.
                    this.DropDownList4.SelectedIndex = int.Parse(this.Label1.Text) - 1;
                }
                else
                {
                    Label1.Text = "0";
                    Label4.Text = "0";
                    this.DropDownList4.Items.Clear();
                }
                // On page 1 the first and previous links are off. On the last page, or when
                // pageCount is 0 because no rows match, next and last are off.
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
			// The links' CommandArgument picks the move. "frist" must match that spelling, and any
			// other value reloads the same page.
			switch(((LinkButton)sender).CommandArgument)
			{
				case "pre":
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

		//日期下拉框初始化
		private void dpdatebind()
		{
			// Each picker gets a leading "--" item whose Value is a default, so an untouched
			// picker still gives a usable date part. The start defaults to the first day of the
			// first listed year and the end to tomorrow, which keeps rows added today inside the
			// <= bound.
			DateTime now=DateTime.Now;
			DateTime next=now.AddDays(1);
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
			// Both year lists run from 2004 to the current year, and the next two loops give
			// months 1 to 12 and days 1 to 31.
			for(int y=2004;y<=now.Year;y++)
			{
				dpyear1.Items.Add(y.ToString());
				dpyear2.Items.Add(y.ToString());
			}
			for(int m=1;m<=12;m++)
			{
				dpmonth1.Items.Add(m.ToString());
				dpmonth2.Items.Add(m.ToString());
			}
			for(int d=1;d<=31;d++)
			{
				dpday1.Items.Add(d.ToString());
				dpday2.Items.Add(d.ToString());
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
			this.DataGrid1.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_ItemCommand);
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.LinkButton1.Click += new System.EventHandler(this.gopage);
			this.LinkButton2.Click += new System.EventHandler(this.gopage);
			this.LinkButton3.Click += new System.EventHandler(this.gopage);
			this.LinkButton4.Click += new System.EventHandler(this.gopage);
			this.DropDownList4.SelectedIndexChanged += new System.EventHandler(this.DropDownList4_SelectedIndexChanged);
			this.ImgButton3.Click += new System.Web.UI.ImageClickEventHandler(this.ImgButton3_Click);
			this.rdnewtype.SelectedIndexChanged += new System.EventHandler(this.rdnewtype_SelectedIndexChanged);
			this.btnmodif.Click += new System.EventHandler(this.btnmodif_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
  
		//查询按钮
		private void Button1_Click(object sender, System.EventArgs e)
		{
            CALDATO.ADOHelper ADO = new CALDATO.ADOHelper();
			//以前操作
			Panel1.Visible=false;
            // A search always returns to the list view and closes any open edit form.
            pl1.Visible = true;
            pl2.Visible = true;
                //操作中业务类型
         string cmdNewsType = DropDownList1.SelectedValue;
		
				//业务状态
			string cmdAppearance = DropDownList2.SelectedValue;
				//配送方式
            string cmdAffairs = DropDownList3.SelectedValue;
			//提交日期分期从  第一个条件
            string cmdStartTime = ADOHelper.inputText(dpyear1.SelectedValue + "-" + dpmonth1.SelectedValue + "-" + dpday1.SelectedValue);
			//提交日期分期到  第一个条件
            string cmdEndTime = ADOHelper.inputText(dpyear2.SelectedValue + "-" + dpmonth2.SelectedValue + "-" + dpday2.SelectedValue);
            // Each of the three dropdown values follows its column name with no operator, so each
            // value must carry its own comparison. For example, a value "=2" gives "NewsType =2".
            // The dates are joined as year-month-day text, passed through ADOHelper.inputText and
            // quoted.
            cmd_str = " where NewsType " + cmdNewsType + " and Appearance " + cmdAppearance + " and Affairs " + cmdAffairs + " and AddTima>='" + cmdStartTime + "' and AddTima<='" + cmdEndTime + "'";
            // The search restarts at page 1, since the new filter may give fewer pages.
            Bind(1);
			DataGrid1.DataBind();//绑定到数据表格
			// Label3 is shown only when the filter matches no rows.
			if(DataGrid1.Items.Count<=0)//找到数据库中表格的记录数
			{			
				Label3.Visible=true;
			}
			else
					
			{
				Label3.Visible=false;
			
			
			}
		}

    ///数据表格中的动作，及有几个按钮，对哪个按钮编程，分别是修改AND删除按钮
    private void DataGrid1_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            // Before either command runs, the clicked row's key is read from DataKeys and kept
            // through getid. Command names are compared in lower case.
            CALDATO.ADOHelper ADO = new CALDATO.ADOHelper();
			//获取数据表格中的主键ID号，即新闻记录的id号
            getid = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();
            //获取动作名称即那个按钮
            if (e.CommandName.ToLower() == "delete")
			{//如果是删除按钮 则以前的修改按钮x消息
				Panel1.Visible=false;
				// Deletes by key, then reloads page 1 with the current filter.
				ADO.execSql("delete from News where id='"+getid+"'");//根据id删除
				Bind(1);//重新绑定，再更新数据库

			}
			if(e.CommandName.ToLower() == "edit")
			{//找到相应字段的值并赋值给文本框或下拉菜单，即点击修改按钮时在以前的界面上出现修改信息
				// Loads the full record to fill in the edit form.
				DataSet myDataSet=ADO.getDataset("select * from News where id='"+getid+"'");//用“ ”括号让系统得到数据库中相应的值
				Txtnewtitle.Text=myDataSet.Tables[0].Rows[0]["Title"].ToString();
				// The stored values are 1-based, so the option index is the value minus 1. For
				// example, Appearance 2 selects the second option.
				rdnewstate.SelectedIndex=int.Parse(myDataSet.Tables[0].Rows[0]["Appearance"].ToString()) - 1;
				rdnewtype.SelectedIndex=int.Parse(myDataSet.Tables[0].Rows[0]["NewsType"].ToString()) - 1;
				// This reverses the HtmlEncode done when saving, so the editor shows the original
				// text.
				content.Value= Server.HtmlDecode(myDataSet.Tables[0].Rows[0]["Contents"].ToString());
				//如果选择的是定向信息
				if(rdnewtype.Items[4].Selected)
				{
					Txtreceive.Text=myDataSet.Tables[0].Rows[0]["ToUserName"].ToString();
					// ToAffairs is mapped to an index the same way, value minus 1.
					this.Dropdownlist5.SelectedIndex=int.Parse(myDataSet.Tables[0].Rows[0]["ToAffairs"].ToString()) - 1;
					pl.Visible=true;
				}
				else
				{
					pl.Visible=false;
				}
				// Editing swaps the views: the edit form is shown and both list panels are hidden.
				Panel1.Visible=true;
				pl1.Visible=false;
				pl2.Visible=false;
			}
		}
		//取消修改
		private void ImgButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Cancel restores the list view without changing any data.
			Panel1.Visible=false;
			pl1.Visible=true;
			pl2.Visible=true;

		}
		//修改的按钮//
		private void btnmodif_Click(object sender, System.EventArgs e)
		{
            CALDATO.ADOHelper ADO = new CALDATO.ADOHelper();
			//首先用id找到此记录判断是否存在记录数，如果大于0则完成更新
			int count=ADO.execExecuteScalar("select count(*) from News where id='"+getid+"'");
			if(count>0)
			{    
			    string Texttitle=Txtnewtitle.Text;
			    string TextAppearance=rdnewstate.SelectedValue;
				 //新闻类型
				string NewsType=rdnewtype.SelectedValue;
				// Unlike the add page, the receiver text is not trimmed here.
				string ToUserName=Txtreceive.Text;
				string ToAffairs=Dropdownlist5.SelectedValue;
					 //新闻是否有内容，没有则作出提示
				if(Request.Params["content"]==null || Request.Params["content"]=="")
				{
					Response.Write("<script>alert(\"输入新闻内容！\")</script>");
				}
					//新闻是否有标题，没有则作出提示
				else if(Texttitle==null ||  Texttitle=="")
				{
					Response.Write("<script>alert(\"输入新闻标题！\")</script>");
				}
              else if ((Txtreceive.Text == null && pl.Visible == true) || (Txtreceive.Text == "" && pl.Visible == true))
            {
                // As on the add page, a receiver is required only while pl is visible.
                Response.Write("<script>alert(\"请输入接收者账号！！\")</script>");
            }
				else{
			 		//对内容进行HTML编码
					string content=Server.HtmlEncode(Request.Params["content"]);
					//数据更新
					DataSet myDataSet=new DataSet();
					// Selecting by key gives the one row that the builder needs to generate its
					// UPDATE, and Rows[0] is that record.
					SqlDataAdapter da =new SqlDataAdapter("select * from News where id='"+getid+"'",ADO.conn);
                    // The connection is opened only if it is closed, so Fill leaves it open for
                    // Update.
                    if (ADO.conn.State == ConnectionState.Closed) ADO.conn.Open();
					da.Fill(myDataSet);
					SqlCommandBuilder scb =new SqlCommandBuilder(da);
					DataRow dr =myDataSet.Tables[0].Rows[0];
					dr.BeginEdit();
					dr["Title"]=Texttitle;
					dr["Appearance"]=TextAppearance;
					dr["NewsType"]=NewsType;
					dr["Contents"]=content;
					// The receiver fields change only when pl is visible. Otherwise their stored
					// values stay as they were.
					if(pl.Visible ==true)
					{
						dr["ToUserName"]=ToUserName;
						dr["ToAffairs"]=ToAffairs;
					}
				dr.EndEdit();
				// Writes the edited row with the builder's UPDATE, naming the table as on the add
				// page.
				da.Update(myDataSet,myDataSet.Tables[0].ToString());
					Response.Write("<script>alert(\"成功修改！\")</script>");
					// After a save the page returns to page 1 of the current filter and to the
					// list view.
					Bind(1);
					Panel1.Visible=false;
					pl1.Visible=true;
					pl2.Visible=true;
				}
			}
			// This runs whether or not anything was saved.
			ADO.Dispose();
		}

//选择页码跳转到相应页

		private void DropDownList4_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The item text is the page number.
			Bind(int.Parse(DropDownList4.SelectedItem.Text));
			
		}
    private void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows have no ImageButton1, so FindControl returns null for them and
        // they are skipped.
        ImageButton btn = (ImageButton)e.Item.FindControl("ImageButton1");
        if (btn != null)
        {
            // When the user declines the confirm dialog, false is returned and the click is
            // cancelled, so the delete postback is sent only after agreement.
            btn.Attributes.Add("onclick", "return confirm('确认要删除!?');");
        }
    }
		private void rdnewtype_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The fifth type option shows pl, matching the check on the add page.
			if(rdnewtype.Items[4].Selected)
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
