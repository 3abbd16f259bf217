/*
 * Edits one advertiser account in the AdvHost table, picked by the name request parameter, for
 * sessions whose role list holds 3 or 0. On the first request, Page_Load fills the text boxes, the
 * two date inputs, the state label and the user-type list from the row. Button1_Click reloads the
 * row by the same parameter and copies every form field back. It converts the commission and money
 * text to numbers and saves through an adapter whose UPDATE comes from SqlCommandBuilder.
 * ImageButton1_Click passes the account name on to the add-funds page.
 */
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
    public class ModifyAdvUserDetail : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextAccount;
        protected System.Web.UI.WebControls.TextBox TextPwd;
        protected System.Web.UI.WebControls.TextBox TextName;
        protected System.Web.UI.WebControls.RadioButtonList RBLUserType;
        protected System.Web.UI.WebControls.TextBox TextTel;
        protected System.Web.UI.WebControls.TextBox TextFax;
        protected System.Web.UI.WebControls.TextBox TextEmail;
        protected System.Web.UI.WebControls.TextBox TextQQ;
        protected System.Web.UI.WebControls.TextBox TextPostal;
        protected System.Web.UI.WebControls.TextBox TextAddress;
        protected System.Web.UI.WebControls.TextBox TextIp;
        protected System.Web.UI.WebControls.TextBox TextFinallyIp;
        protected System.Web.UI.WebControls.TextBox TextCompanyName;
        protected System.Web.UI.WebControls.TextBox TextCompanyAddress;
        protected System.Web.UI.WebControls.TextBox TextAgent;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.Label Lbstate;
        protected System.Web.UI.WebControls.TextBox TextCompanyIntro;
        protected System.Web.UI.WebControls.TextBox TextMemo;
        protected System.Web.UI.WebControls.TextBox Textmoney;
        protected System.Web.UI.WebControls.TextBox TextCommi;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.HtmlControls.HtmlInputText regdate;
        protected System.Web.UI.HtmlControls.HtmlInputText loaddate;
        protected System.Web.UI.WebControls.ImageButton ImageButton1;
        protected System.Web.UI.WebControls.Button Button1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty USERNAME or Role sends the user to login.aspx. The null tests run
            // before ToString, so an absent key does not throw.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            else
            {
                string Role = Session["Role"].ToString();
                // Codes are compared whole after splitting on '#'. A Role of "0" or "5#3" passes,
                // while "33" does not.
                string[] RoleAll = Role.Split('#');
                bool isRole = false;
                for (int i = 0; i < RoleAll.Length; i++)
                {
                    if (RoleAll[i].Equals("3") || RoleAll[i].Equals("0"))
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
                        // Without a name parameter, no row is loaded. Button1_Click still reads
                        // the same parameter when saving, finds no row and says so.
                        if (Request.Params["name"] != null)
                        {
                            string UserName = Request.Params["name"];
                            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
                            // Apostrophes in the name are doubled before it is placed in the
                            // quoted literal.
                            System.Data.SqlClient.SqlDataReader dr = ado.getReader("select * from AdvHost where UserName='" + UserName.Replace("'", "''") + "'");
                            // With no matching row, the form stays blank and the reader is still
                            // closed below.
                            if (dr.Read())
                            {
                                TextAccount.Text = dr["UserName"].ToString();
                                TextAddress.Text = dr["Address"].ToString();
                                TextAgent.Text = dr["agent"].ToString();
                                // The url column is shown in the company-address box. Register and
                                // RegisterIp feed loaddate and TextFinallyIp, and Button1_Click
                                // writes each back to the same column.
                                TextCompanyAddress.Text = dr["url"].ToString();
                                TextCompanyIntro.Text = dr["CompanyExplain"].ToString();
                                TextCompanyName.Text = dr["Company"].ToString();
                                regdate.Value = dr["RegDate"].ToString();
                                TextEmail.Text = dr["Email"].ToString();
                                TextFax.Text = dr["fax"].ToString();
                                loaddate.Value = dr["Register"].ToString();
                                TextFinallyIp.Text = dr["RegisterIp"].ToString();
                                TextIp.Text = dr["Regip"].ToString();
                                TextMemo.Text = dr["Remarks"].ToString();
                                TextName.Text = dr["Name"].ToString();
                                TextPostal.Text = dr["Postal"].ToString();
                                TextQQ.Text = dr["qq"].ToString();
                                TextTel.Text = dr["tel"].ToString();
                                Textmoney.Text = dr["Money"].ToString();
                                TextCommi.Text = dr["Commission"].ToString();
                                // Appearance values 1, 2 and 3 map to the three state texts, and
                                // any other integer leaves Lbstate unchanged. A value that is not
                                // an integer makes int.Parse throw.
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
                                // UserType is stored one-based while SelectedIndex is zero-based,
                                // so UserType 2 selects the second item.
                                RBLUserType.SelectedIndex = Convert.ToInt32(dr["UserType"].ToString()) - 1;
                            }
                            dr.Close();
                        } 
                    }

                }
            }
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

        private void Button1_Click(object sender, System.EventArgs e)
        {
            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
            // Each field is taken from the posted controls, so a box left blank overwrites the
            // stored value; only the password is treated differently, below.
            string UserName = TextAccount.Text;
            string psw = TextPwd.Text;
            string Address = TextAddress.Text;
            string agent = TextAgent.Text;
            string url = TextCompanyAddress.Text;
            string CompanyExplain = TextCompanyIntro.Text;
            string Company = TextCompanyName.Text;
            string RegDate = regdate.Value;
            string Email = TextEmail.Text;
            string fax = TextFax.Text;
            string Register = loaddate.Value;
            string RegisterIp = TextFinallyIp.Text;
            string Regip = TextIp.Text;
            string Remarks = TextMemo.Text;
            string Name = TextName.Text;
            string Postal = TextPostal.Text;
            string qq = TextQQ.Text;
            string Tel = TextTel.Text;
            string commi = TextCommi.Text;
            string money = Textmoney.Text;
            string UserType = RBLUserType.SelectedValue;

            DataSet ds = new DataSet();
            // The adapter uses ado.conn, which is opened below and closed either after Update or
            // in the not-found branch.
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("select * from AdvHost where UserName=@name", ado.conn);
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", Request.Params["name"] ?? ""));
            ado.conn.Open();
            da.Fill(ds);
            // The builder generates the UPDATE from this select when Update is called. For that,
            // the AdvHost select must return a key column.
            System.Data.SqlClient.SqlCommandBuilder mycmdbuilder = new System.Data.SqlClient.SqlCommandBuilder(da);
            if (ds.Tables[0].Rows.Count == 0)
            {
                ado.conn.Close();
                CALDATO.ADOHelper.alertmsg("数据不存在！", "UserSearchadv.aspx");
            }
            // Only the first row is edited; the name is expected to identify one account.
            DataRow dr = ds.Tables[0].Rows[0];
            dr.BeginEdit();
            // UserName is taken from TextAccount, so a save can rename the account, even though
            // the row was found by the name in the query string.
            dr["UserName"] = UserName;
            // SelectedValue is stored as UserType, the same column that Page_Load turns into a
            // zero-based index by subtracting one.
            dr["UserType"] = UserType;
            dr["Name"] = Name;
            dr["Company"] = Company;
            dr["Email"] = Email;
            dr["qq"] = qq;
            dr["tel"] = Tel;
            dr["fax"] = fax;
            dr["Postal"] = Postal;
            dr["Address"] = Address;
            dr["url"] = url;
            dr["CompanyExplain"] = CompanyExplain;
            dr["RegDate"] = RegDate;
            dr["Regip"] = Regip;
            dr["Register"] = Register;
            dr["RegisterIp"] = RegisterIp;
            dr["Remarks"] = Remarks;
            dr["agent"] = agent;
            dr["Commission"] = Convert.ToInt32(commi);
            dr["Money"] = Convert.ToDouble(money);
            // An empty password box keeps the stored password. Only non-empty text is passed
            // through CALDATO.ADOHelper.Encrypt and written.
            if (!(TextPwd.Text == null || TextPwd.Text == ""))
                dr["PassWord"] = CALDATO.ADOHelper.Encrypt(psw);
            dr.EndEdit();
            // ds.Tables[0].ToString() returns the table's name, which Fill set to the default
            // "Table". Update therefore writes back the same table that was filled.
            da.Update(ds, ds.Tables[0].ToString());
            ado.conn.Close();
            CALDATO.ADOHelper.alertmsg("修改完成！", "UserSearchadv.aspx");
        }

        private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The account name is URL-encoded into the query. "&&" leaves an empty pair, which the
            // query parser skips, so db is still read. db names the table whose balance the
            // add-funds page works on.
            Response.Redirect("usermoneyadd.aspx?username=" + Server.UrlEncode(TextAccount.Text.Trim()) + "&&db=AdvHost");
        }
    }
}
