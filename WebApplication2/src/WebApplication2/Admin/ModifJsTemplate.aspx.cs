/*
 * Shows one row of the Template table for editing and writes the edited fields back; the id
 * request parameter picks the row. Page_Load first requires a logged-in session whose role list
 * holds 17 or 0. It fills the form only on the first request, so posted edits are not overwritten.
 * Button1_Click reads the same id again and checks that the number field holds only digits. It
 * then saves through a data adapter with generated commands, and Button2_Click returns to
 * JsTemplate.aspx without saving.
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
    public class ModifJsTemplate : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.TextBox TextBox3;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Both session keys must be present and non-empty. The null tests come first, so
            // ToString is only called on values that exist.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            else
            {
                string Role = Session["Role"].ToString();
                // Role holds codes joined by '#'. For "3#17" the split gives "3" and "17", and the
                // exact match on "17" grants access, while "170" would not match.
                string[] RoleAll = Role.Split('#');
                bool isRole = false;
                for (int i = 0; i < RoleAll.Length; i++)
                {
                    if (RoleAll[i].Equals("17") || RoleAll[i].Equals("0"))
                    {
                        isRole = true;
                        break;
                    }
                }
                if (isRole)
                {
                    // The fields are filled only on the first request. On a postback they keep
                    // what the user typed, which Button1_Click then reads.
                    if(!Page.IsPostBack)
                    {
                        // The page requires an id parameter, because ToString is called directly
                        // on what Request.Params returns.
                        string id = Request.Params["id"].ToString();
                        CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
                        // Single quotes are doubled inside the quoted literal, so an id of O'1 is
                        // sent as 'O''1'.
                        System.Data.SqlClient.SqlDataReader dr = ado.getReader("select * from Template where id='" + id.Replace("'", "''") + "'");
                        if (!dr.Read())
                        {
                            dr.Close();
                            CALDATO.ADOHelper.alertmsg("数据不存在！", "JsTemplate.aspx");
                        }
                        Label1.Text = dr["id"].ToString();
                        TextBox3.Text = dr["bh"].ToString();
                        TextBox4.Text = dr["Title"].ToString();
                        TextBox1.Text = dr["Template"].ToString();
                        TextBox2.Text = dr["Remarks"].ToString();
                        dr.Close();
                    }
                }
                else
                {
                    Response.Redirect("NoAuthor.aspx");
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
            // Only the bh field is checked before saving; isnumber decides what passes.
            if (isnumber(TextBox3.Text))
            {
                CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
                string Template = TextBox1.Text;
                string Remarks = TextBox2.Text;
                string bh = TextBox3.Text;
                string Title = TextBox4.Text;
                DateTime dtime = System.DateTime.Now;
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(CALDATO.ADOHelper.ConnectionString());
                conn.Open();
                DataSet userds = new DataSet();
                // The row is read again by the id parameter rather than from the displayed Label1.
                // SqlCommandBuilder generates its UPDATE from this select.
                System.Data.SqlClient.SqlDataAdapter UserAdapt = new System.Data.SqlClient.SqlDataAdapter("Select * from Template where id=@id", conn);
                UserAdapt.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", Request.Params["id"].ToString()));
                UserAdapt.Fill(userds, "tp");
                // The builder supplies the adapter's UPDATE when Update is called. For that, the
                // selected columns must include a primary key or a unique column.
                System.Data.SqlClient.SqlCommandBuilder mycmdBuilder = new System.Data.SqlClient.SqlCommandBuilder(UserAdapt);
               // Takes the first row of the filled "tp" table; the id is expected to match one
               // row.
               DataRow dr = userds.Tables[0].Rows[0];
               dr.BeginEdit();
               dr["Title"] = Title;
               dr["Template"] = Template;
               dr["Remarks"] = Remarks;
               // AddTime gets the date part only, formatted with the current culture's short date
               // pattern.
               dr["AddTime"] = dtime.ToShortDateString();
               dr["bh"] = bh;
                dr.EndEdit();
                UserAdapt.Update(userds, "tp");
                conn.Close();
                CALDATO.ADOHelper.alertmsg("修改完成！", "JsTemplate.aspx");
            }
            else
            { Response.Write("<script>alert('编号应为数值！')</script>"); }
        }

        /// <summary>
        /// Returns true when every character passes char.IsNumber: "123" passes, and "12a" fails at
        /// its third character. An empty string returns true because the loop never runs. IsNumber
        /// also accepts Unicode numeric characters beyond 0-9.
        /// </summary>
        private bool isnumber(string str)
        {
            int le = str.Length;
            for (int i = 0; i < le; i++)
            {
                if (!char.IsNumber(str[i]))
                    return false;
            }
            return true;
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("JsTemplate.aspx");
        }
    }
}
