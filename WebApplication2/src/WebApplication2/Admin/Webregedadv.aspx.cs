/*
 * Admin page that lists ApplicationAdv rows twenty at a time for sessions holding a qualifying
 * role, with search, paging, delete and a jump to an edit page. The WHERE fragment and its @para
 * value are kept in view state, so the filter set by the search button stays in force while the
 * pager links call Bind. Bind fills the grid with one page, counts all matching rows, and leaves
 * the page number and total in Label1 and Label2 for gopage to read back.
 */
namespace WebApplication2.Admin {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using CALDATO;

    public class Webregedadv : System.Web.UI.Page {
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        protected System.Web.UI.WebControls.LinkButton LinkButton2;
        protected System.Web.UI.WebControls.LinkButton LinkButton3;
        protected System.Web.UI.WebControls.LinkButton LinkButton4;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        /// <summary>
        /// View-state backed so the search filter survives pager and grid postbacks; null until
        /// Page_Load first sets it.
        /// </summary>
        string cmdstr { get { return (string)ViewState["cmdstr"]; } set { ViewState["cmdstr"] = value; } }
        string cmdpara { get { return (string)ViewState["cmdpara"]; } set { ViewState["cmdpara"] = value; } }
        public string cmd_str {
            get {
                return cmdstr;
            }
            set {
                cmdstr = value;
            }
        }
        /// <summary>
        /// Redirect ends the request, so the role loop only sees a non-empty Role value.
        /// </summary>
        private void Page_Load(object sender, EventArgs e) {
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            string[] roles = Session["Role"].ToString().Split('#');
            bool isRole = false;
            for (int i = 0; i < roles.Length; i++) {
                // Access needs a '#'-separated entry equal to 12 or 0, e.g. "3#12" passes.
                if (roles[i].Equals("12") || roles[i].Equals("0")) {
                    isRole = true;
                    break;
                }
            }
            if (isRole) {
                // The first request shows every row unfiltered; postbacks keep whatever filter
                // view state holds.
                if (!this.Page.IsPostBack) {
                    this.cmd_str = "";
                    cmdpara = "";
                    Label3.Visible = false;
                    Bind(1);
                }
            } else {
                Response.Redirect("NoAuthor.aspx");
            }
        }
        private void Bind(int record) {
            int pagesize = 20;
            int pagecount;
            // Page 2 skips (2 - 1) * 20 = 20 rows and shows rows 21 to 40.
            int pagerecord = (record - 1) * pagesize;
            string strcon = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
            SqlConnection mycon = new SqlConnection(strcon);
            string sqlstr = "select * from ApplicationAdv" + cmd_str + " order by id desc";
            SqlDataAdapter myadapter = new SqlDataAdapter(sqlstr, mycon);
            // @para is always supplied, as an empty string when cmdpara is null.
            myadapter.SelectCommand.Parameters.Add(new SqlParameter("@para", cmdpara == null ? "" : cmdpara));
            DataSet myset = new DataSet();
            // Fill opens and closes the connection on its own and keeps at most pagesize rows
            // after the skipped ones.
            myadapter.Fill(myset, pagerecord, pagesize, "websit");
            this.DataGrid1.DataSource = myset;
            this.DataGrid1.DataBind();

            mycon.Close();
            // Same clause and parameter as the page query, so the total matches what is paged.
            SqlCommand mycomm = new SqlCommand("select count(*) from ApplicationAdv" + cmd_str, mycon);
            mycomm.Parameters.Add(new SqlParameter("@para", cmdpara == null ? "" : cmdpara));
            mycon.Open();
            int result = (int)mycomm.ExecuteScalar();
            mycon.Close();

            // Rounds up: 21 rows give 1 remainder 1, so 2 pages; 0 rows give 0 pages.
            if (result % pagesize == 0)
                pagecount = result / pagesize;
            else
                pagecount = (result / pagesize) + 1;

            Label1.Text = record.ToString();
            Label2.Text = pagecount.ToString();

            // With zero pages or a single page, all four pager links end up disabled.
            LinkButton1.Enabled = record > 1 ? true : false;
            LinkButton2.Enabled = record > 1 ? true : false;
            LinkButton3.Enabled = record < pagecount ? true : false;
            LinkButton4.Enabled = record < pagecount ? true : false;
        }
        /// <summary>
        /// Page number and total come from the labels Bind set, so paging stays within the last
        /// bound result.
        /// </summary>
        private void gopage(object sender, EventArgs e) {
            int pagenow = Convert.ToInt32(Label1.Text);
            int pagecount = Convert.ToInt32(Label2.Text);
            string cmd_name = ((System.Web.UI.WebControls.LinkButton)sender).CommandArgument;
            switch (cmd_name) {
                case "pre":
                    if (pagenow > 1) pagenow = pagenow - 1;
                    break;
                case "next":
                    if (pagenow < pagecount) pagenow = pagenow + 1;
                    break;
                case "frist":
                    pagenow = 1;
                    break;
                case "end":
                    pagenow = pagecount;
                    break;
            }
            Bind(pagenow);
        }

        /// <summary>
        /// Parses the state text to a number and maps 1 to 5 to a status label, other numbers to an
        /// empty string; non-numeric text makes int.Parse throw.
        /// </summary>
        public string advstate(string state) {
            switch (int.Parse(state)) {
                case 1:
                    return "正常";
                case 2:
                    return "待审";
                case 3:
                    return "禁止";
                case 4:
                    return "暂停";
                case 5:
                    return "停止";
                default:
                    return "";
            }
        }


        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Handlers are wired before base.OnInit so the Load handler is attached in time.
        /// </summary>
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            this.Button1.Click += new EventHandler(this.Button1_Click);
            this.DataGrid1.ItemCommand += new DataGridCommandEventHandler(this.DataGrid1_ItemCommand);
            this.DataGrid1.ItemDataBound += new DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
            this.LinkButton1.Click += new EventHandler(this.gopage);
            this.LinkButton2.Click += new EventHandler(this.gopage);
            this.LinkButton3.Click += new EventHandler(this.gopage);
            this.LinkButton4.Click += new EventHandler(this.gopage);
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion

        private void Button1_Click(object sender, EventArgs e) {
            // Only trimmed here; the value reaches the query through @para.
            string username = TextBox1.Text.Trim();
            string appear = DropDownList1.SelectedValue;
            // The drop-down value is appended after "Appearance ", so it must hold its own
            // operator and operand.
            this.cmd_str = " where WebUserName like @para and Appearance " + appear;
            // Surrounding % turns LIKE into a substring match.
            cmdpara = "%" + username + "%";
            Bind(1);
            // Label3 marks an empty result for the new search.
            if (this.DataGrid1.Items.Count > 0)
                Label3.Visible = false;
            else
                Label3.Visible = true;
        }

        private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
            // Header and footer items lack ImageButton2, hence the null check.
            System.Web.UI.WebControls.ImageButton deletebtn = (System.Web.UI.WebControls.ImageButton)e.Item.FindControl("ImageButton2");
            if (deletebtn != null) {
                deletebtn.Attributes.Add("onclick", "return confirm('确认要删除吗！？');");
            }
        }

        private void DataGrid1_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
            CALDATO.ADOHelper dh = new CALDATO.ADOHelper();
            // Key of the clicked row, looked up by its index on the current page.
            string id = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();
            if (e.CommandName.ToLower() == "delete") {
                // Quotes are doubled inside the literal; the grid then returns to page 1 under the
                // current filter.
                dh.execSql("delete from ApplicationAdv where id='" + id.Replace("'", "''") + "'");
                Bind(1);
            }
            if (e.CommandName.ToLower() == "edit")
                Response.Redirect("ModifWebregedAdv.aspx?id=" + id);
        }


    }
}
