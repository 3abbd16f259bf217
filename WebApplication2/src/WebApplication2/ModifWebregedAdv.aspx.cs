/*
 * Edits one ApplicationAdv row, picked by the id request parameter, for sessions whose role list
 * holds 12 or 0. On the first request, Page_Load loads the row into a DataSet and fills the
 * fields. It maps the IsMake flag to the first or second radio button and Appearance to a list
 * position. Button1_Click reloads the row by the same id, converts the radio and drop-down values
 * to a byte and an integer, and saves through a generated UPDATE. Button2_Click returns to
 * Webregedadv.aspx.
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
    public class ModifWebregedAdv : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.HtmlControls.HtmlInputText date;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.Label Label1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty USERNAME or Role sends the user to login.aspx. The null tests
            // come before ToString.
            if (Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx");
            else
            {
                string Role = Session["Role"].ToString();
                // Codes are compared whole after splitting on '#', so "12" passes and "120" does
                // not.
                string[] RoleAll = Role.Split('#');
                bool isRole = false;
                for (int i = 0; i < RoleAll.Length; i++)
                {
                    if (RoleAll[i].Equals("12") || RoleAll[i].Equals("0"))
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
                        // Every read below uses Rows[0], so an id with no matching row is reported
                        // first.
                        System.Data.DataSet ds = ado.getDataset("select * from ApplicationAdv where id='" + bid.Replace("'", "''") + "'");
                        if (ds.Tables[0].Rows.Count == 0)
                            CALDATO.ADOHelper.alertmsg("数据不存在！", "Webregedadv.aspx");
                        Label1.Text = ds.Tables[0].Rows[0]["WebUserName"].ToString();
                        TextBox1.Text = ds.Tables[0].Rows[0]["WebsiteId"].ToString();
                        TextBox2.Text = ds.Tables[0].Rows[0]["AdvListId"].ToString();
                        TextBox3.Text = ds.Tables[0].Rows[0]["Parameter"].ToString();
                        date.Value = ds.Tables[0].Rows[0]["RegData"].ToString();
                        TextBox5.Text = ds.Tables[0].Rows[0]["Remarks"].ToString();
                        // Convert.ToBoolean parses the text, for example "True" or "False". True
                        // selects the first radio item and false selects the second.
                        if (Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMake"].ToString()))
                            RadioButtonList1.SelectedIndex = 0;
                        else
                            RadioButtonList1.SelectedIndex = 1;
                        // The stored Appearance is one-based, so a value of 1 selects the first
                        // list item.
                        DropDownList1.SelectedIndex = Convert.ToInt32(ds.Tables[0].Rows[0]["Appearance"].ToString()) - 1;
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
            CALDATO.ADOHelper ado = new CALDATO.ADOHelper();
            string websiteid = TextBox1.Text;
            string advlistid = TextBox2.Text;
            string parameter = TextBox3.Text;
            string regdata = date.Value;
            string remarks = TextBox5.Text;
            // The selected radio value is passed to Convert.ToByte below. The item values must
            // therefore be whole numbers from 0 to 255.
            string ismake = RadioButtonList1.SelectedValue;
            string appearance = DropDownList1.SelectedValue;

            DataSet ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("select * from ApplicationAdv where id=@id", ado.conn);
            // The row is located again by the query-string id; the form holds no copy of it.
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", Request.Params["id"].ToString()));
            ado.conn.Open();
            da.Fill(ds);
            // The builder derives the UPDATE from this select when Update runs, which needs a key
            // column in the ApplicationAdv result.
            System.Data.SqlClient.SqlCommandBuilder mycmdbuilder = new System.Data.SqlClient.SqlCommandBuilder(da);
            // Takes the first row of the result for the id.
            DataRow dr = ds.Tables[0].Rows[0];
            dr.BeginEdit();
            dr["IsMake"] = Convert.ToByte(ismake);
            dr["WebsiteId"] = websiteid;
            dr["AdvListId"] = advlistid;
            dr["Parameter"] = parameter;
            dr["RegData"] = regdata;
            dr["Remarks"] = remarks;
            // The drop-down's value is stored as an integer, whereas Page_Load chose the item by
            // position. The two match only when each value equals its position plus one.
            dr["Appearance"] = Convert.ToInt32(appearance);
            dr.EndEdit();
            // ds.Tables[0].ToString() returns the table name "Table" that Fill assigned, so the
            // update targets the filled table.
            da.Update(ds, ds.Tables[0].ToString());
            ado.conn.Close();
            CALDATO.ADOHelper.alertmsg("修改完成！", "Webregedadv.aspx");
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Webregedadv.aspx");
        }
    }
}
