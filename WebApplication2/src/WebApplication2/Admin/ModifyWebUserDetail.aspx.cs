#region
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
#endregion

namespace WebApplication2.Admin
{
    /// <summary>
    /// Edits one site-owner account in WebsiteHost, picked by the "name" request parameter. Access
    /// needs role code 4 or the all-access code 0. Without a name, the form stays blank and
    /// saving it finds no row.
    /// </summary>
    public class ModifyWebUserDetail : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextAccount;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox TextPwd;
        protected System.Web.UI.WebControls.TextBox TextName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox TextTel;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.TextBox TextEmail;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.TextBox TextQQ;
        protected System.Web.UI.WebControls.TextBox TextPostal;
        protected System.Web.UI.WebControls.TextBox TextAddress;
        protected System.Web.UI.WebControls.TextBox TextIp;
        protected System.Web.UI.WebControls.TextBox TextFinallyIp;
        protected System.Web.UI.WebControls.TextBox TextAgent;
        protected System.Web.UI.WebControls.TextBox Textbank;
        protected System.Web.UI.WebControls.TextBox Textcard;
        protected System.Web.UI.WebControls.Label Lbstate;
        protected System.Web.UI.WebControls.RadioButtonList RBLUserType;
        protected System.Web.UI.WebControls.TextBox Textbankname;
        protected System.Web.UI.WebControls.TextBox TextMemo;
        protected System.Web.UI.WebControls.TextBox Textmoney;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.HtmlControls.HtmlInputText regdate;
        protected System.Web.UI.HtmlControls.HtmlInputText loaddate;
        protected System.Web.UI.WebControls.ImageButton ImageButton1;
        protected System.Web.UI.WebControls.Button Button1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty USERNAME or Role sends the user to login.aspx. The null tests
            // come before ToString.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            else
            {
                string Role = Session["Role"].ToString();
                // After the split on '#', a code must equal "4" or "0" exactly, so "4#9" passes
                // and "44" does not.
                string[] RoleAll = Role.Split('#');
                bool isRole = false;
                for (int i = 0; i < RoleAll.Length; i++)
                {
                    if (RoleAll[i].Equals("4") || RoleAll[i].Equals("0"))
                    {
                        isRole = true;
                        break;
                    }
                }
                if (!isRole)
                {
                    Response.Redirect("NoAuthor.aspx");
                }
                else if(!Page.IsPostBack)
                {
                    {
                        // The prompt runs in the browser before the form posts. If the user
                        // cancels, confirm returns false and the click is stopped.
                        Button1.Attributes.Add("onclick", "return confirm('确认要修改？');");
                        if (Request.Params["name"] != null)
                        {
                            string UserName = Request.Params["name"];
                            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
                            // Apostrophes in the name are doubled before it goes into the quoted
                            // literal.
                            System.Data.SqlClient.SqlDataReader dr = ado.getReader("select * from WebsiteHost where UserName='" + UserName.Replace("'", "''") + "'");
                            if (dr.Read())
                            {
                                TextAccount.Text = dr["UserName"].ToString();
                                TextAddress.Text = dr["Address"].ToString();
                                TextAgent.Text = dr["agent"].ToString();
                                Textbank.Text = dr["Bank"].ToString();
                                Textcard.Text = dr["Cardnumber"].ToString();
                                Textbankname.Text = dr["BankName"].ToString();
                                regdate.Value = dr["RegDate"].ToString();
                                TextEmail.Text = dr["Email"].ToString();
                                loaddate.Value = dr["Register"].ToString();
                                TextFinallyIp.Text = dr["RegisterIp"].ToString();
                                TextIp.Text = dr["Regip"].ToString();
                                TextMemo.Text = dr["Remarks"].ToString();
                                TextName.Text = dr["Name"].ToString();
                                TextPostal.Text = dr["Postal"].ToString();
                                TextQQ.Text = dr["qq"].ToString();
                                TextTel.Text = dr["tel"].ToString();
                                Textmoney.Text = dr["Money"].ToString();
                                // Appearance values 1, 2 and 3 set the three state texts, and any
                                // other integer leaves Lbstate as it was. Text that is not an
                                // integer makes int.Parse throw.
                                switch (int.Parse(dr["Appearance"].ToString()))
                                {
                                    case 1:
                                        Lbstate.Text = "正常";
                                        break;
                                    case 2:
                                        Lbstate.Text = "禁用";
                                        break;
                                    case 3:
                                        Lbstate.Text = "待审核";
                                        break;
                                }
                                // The stored UserType is one-based, so a value of 1 selects the
                                // first radio item.
                                RBLUserType.SelectedIndex = Convert.ToInt32(dr["UserType"].ToString()) - 1;
                            }
                            dr.Close();
                        }
                    }

                }
            }
        }
		
        private void Button1_Click(object sender, System.EventArgs e)
        {
            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
            DataSet ds = new DataSet();
            // The adapter uses ado.conn, which is opened below and closed either after Update or
            // in the not-found branch.
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("select * from WebsiteHost where UserName=@name", ado.conn);
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", Request.Params["name"] ?? ""));
            ado.conn.Open();
            da.Fill(ds);
            // Update uses the UPDATE this builder derives from the select, which needs a key
            // column in the WebsiteHost result.
            System.Data.SqlClient.SqlCommandBuilder mycmdbuilder = new System.Data.SqlClient.SqlCommandBuilder(da);
            if (ds.Tables[0].Rows.Count == 0)
            {
                ado.conn.Close();
                CALDATO.ADOHelper.alertmsg("数据不存在！", "UserSearchhweb.aspx");
            }
            // Only the first row is edited; the name is expected to identify one account.
            DataRow dr = ds.Tables[0].Rows[0];
            dr.BeginEdit();
            // The account name is written from TextAccount, so a save can rename the account that
            // the query-string name located.
            dr["UserName"] = TextAccount.Text;
            dr["UserType"] = RBLUserType.SelectedValue;
            dr["Name"] = TextName.Text;
            dr["Email"] = TextEmail.Text;
            dr["qq"] = TextQQ.Text;
            dr["tel"] = TextTel.Text;
            dr["BankName"] = Textbankname.Text;
            dr["Postal"] = TextPostal.Text;
            dr["Address"] = TextAddress.Text;
            dr["Bank"] = Textbank.Text;
            dr["RegDate"] = regdate.Value;
            dr["Regip"] = TextIp.Text;
            dr["Register"] = loaddate.Value;
            dr["RegisterIp"] = TextFinallyIp.Text;
            dr["Remarks"] = TextMemo.Text;
            dr["agent"] = TextAgent.Text;
            // The balance is parsed with the current culture, so "12.5" becomes 12.5 where '.' is
            // the decimal separator. An empty or non-numeric box makes the conversion throw.
            dr["Money"] = Convert.ToDouble(Textmoney.Text);
            dr["Cardnumber"] = Textcard.Text;
            // An empty password box keeps the stored password. Only non-empty text is passed
            // through CALDATO.ADOHelper.Encrypt and written.
            if (!(TextPwd.Text == null || TextPwd.Text == ""))
                dr["PassWord"] = CALDATO.ADOHelper.Encrypt(TextPwd.Text);
            dr.EndEdit();
            // ds.Tables[0].ToString() returns the table name "Table" that Fill gave it, so the
            // update targets the filled table.
            da.Update(ds, ds.Tables[0].ToString());
            ado.conn.Close();
            CALDATO.ADOHelper.alertmsg("修改成功！", "UserSearchhweb.aspx");
        }
		
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The account name is URL-encoded into the query. "&&" leaves an empty pair, which the
            // query parser skips. db names the table whose balance the add-funds page works on.
            Response.Redirect("usermoneyadd.aspx?username=" + Server.UrlEncode(TextAccount.Text.Trim()) + "&&db=WebsiteHost");
        }
    }
}
