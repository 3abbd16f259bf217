/*
 * Edits one row of the Website table, picked by the id request parameter, for sessions whose role
 * list holds 13 or 0. On the first request, Page_Load fills the owner label, the traffic figures,
 * the name, url and introduction, and two drop-downs. Button1_Click returns early unless page
 * validation passed. It then reloads the row by the same id and writes the edited fields back
 * through an adapter with a generated UPDATE. Button2_Click goes back to WebList.aspx without
 * saving.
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

namespace WebApplication2
{
    public class ModifWebList : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.DropDownList DropDownList2;
        protected System.Web.UI.WebControls.TextBox TextBox6;
        protected System.Web.UI.WebControls.TextBox TextBox7;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator4;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator3;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Button Button2;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty USERNAME or Role sends the user to login.aspx. The null tests
            // come before ToString.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            else
            {
                string Role = Session["Role"].ToString();
                // The role codes are split on '#' and compared whole, so "13" grants access and
                // "130" does not.
                string[] RoleAll = Role.Split('#');
                bool isRole = false;
                for (int i = 0; i < RoleAll.Length; i++)
                {
                    if (RoleAll[i].Equals("13") || RoleAll[i].Equals("0"))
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
                        // The page requires an id parameter, because ToString is called directly
                        // on the lookup result.
                        string bid = Request.Params["id"].ToString();
                        CALDATO.ADOHelper ado = new CALDATO.ADOHelper();  
                        // Apostrophes in the id are doubled before it is placed in the quoted
                        // literal.
                        System.Data.SqlClient.SqlDataReader dr = ado.getReader("select * from Website where id='" + bid.Replace("'", "''") + "'");
                        // With no matching row, the form stays empty and the user is sent back to
                        // the referring page, or to the list when there is none, with a message.
                        if(dr.Read())
                        {
                            // The owner name is only shown in a label, and Button1_Click does not
                            // write it back.
                            Label1.Text = dr["UserName"].ToString();
                            TextBox1.Text = dr["ThedayvisitIp"].ToString();
                            TextBox2.Text = dr["ThedayvisitPv"].ToString();
                            TextBox3.Text = dr["Star"].ToString();
                            TextBox4.Text = dr["Alexa"].ToString();
                            TextBox5.Text = dr["WebsiteName"].ToString();
                            TextBox6.Text = dr["url"].ToString();
                            TextBox7.Text = dr["Introduce"].ToString();
                            // Appearance and WebsiteType are stored one-based and mapped to
                            // zero-based list positions. Appearance 1 therefore selects the first
                            // entry, so the lists must hold their items in that order.
                            DropDownList1.SelectedIndex = Convert.ToInt32(dr["Appearance"].ToString()) - 1;
                            DropDownList2.SelectedIndex = Convert.ToInt32(dr["WebsiteType"].ToString()) - 1;
                            dr.Close();
                        }
                        else
                        {
                            dr.Close();
                            CALDATO.ADOHelper.alertmsg("数据不存在！", Request.UrlReferrer == null ? "WebList.aspx" : Request.UrlReferrer.ToString());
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
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
            // The validators also run on the server before this handler. When any range or
            // required check fails, nothing is saved and the page is shown again with its summary.
            if (!Page.IsValid)
                return;
            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
            // SelectedValue is the item's value, whereas Page_Load set the list by position. The
            // two agree only if each item's value equals its position plus one.
            string appearance = DropDownList1.SelectedValue;
            string star = TextBox3.Text;
            string thedayvisitip = TextBox1.Text;
            string thedayvisitpv = TextBox2.Text;
            string alexa = TextBox4.Text;
            string name = TextBox5.Text;
            string websiteType = DropDownList2.SelectedValue;
            string websiteurl = TextBox6.Text;
            string Introduce = TextBox7.Text;

            DataSet ds1 = new DataSet();
            System.Data.SqlClient.SqlDataAdapter da1 = new System.Data.SqlClient.SqlDataAdapter("select * from Website where id=@id", ado.conn);
            // The row is found again by the query-string id rather than from a value held in the
            // form.
            da1.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", Request.Params["id"].ToString()));
            ado.conn.Open();
            da1.Fill(ds1);
            // The builder derives the UPDATE from the select when Update runs, which needs a key
            // column in the Website result.
            System.Data.SqlClient.SqlCommandBuilder mycmdbuilder = new System.Data.SqlClient.SqlCommandBuilder(da1);
            if (ds1.Tables[0].Rows.Count == 0)
            {
                ado.conn.Close();
                CALDATO.ADOHelper.alertmsg("数据不存在！", "WebList.aspx");
            }
            // Only the first row of the result is edited; the id is expected to match one row.
            DataRow ds1dr = ds1.Tables[0].Rows[0];
            ds1dr.BeginEdit();
            ds1dr["Introduce"] = Introduce;
            ds1dr["url"] = websiteurl;
            ds1dr["WebsiteType"] = websiteType;
            ds1dr["WebsiteName"] = name;
            ds1dr["Star"] = star;
            ds1dr["Appearance"] = appearance;
            ds1dr["ThedayvisitIp"] = thedayvisitip;
            ds1dr["ThedayvisitPv"] = thedayvisitpv;
            ds1dr["Alexa"] = alexa;
            ds1dr.EndEdit();
            // ds1.Tables[0].ToString() returns the table name "Table" set by Fill, so Update
            // writes back the same table.
            da1.Update(ds1, ds1.Tables[0].ToString());
            ado.conn.Close();
            CALDATO.ADOHelper.alertmsg("修改完成!", "WebList.aspx");
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("WebList.aspx");
        }
    }
}
