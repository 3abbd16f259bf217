/*
 * Shows one user's row from a table named by the "db" request parameter, and adds or subtracts an
 * amount from its Money column. Page_Load checks the session login and role, then on the first
 * load reads UserName, id and Money into labels. Button2_Click takes the amount and direction,
 * reads the balance again, and runs the Money update plus one finance-record insert inside one
 * transaction. The insert goes to FinanceWeb when db is "WebsiteHost" and to FinanceAdv otherwise.
 * Label1 carries the username from the first load to the postback, and both handlers pass db
 * through SafeTableName before putting it into SQL text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebApplication2.Admin
{
    /// <summary>
    /// usermoneyadd 的摘要说明。
    /// </summary>
    public class usermoneyadd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Button Button2;
	
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            Button2.Attributes.Add("onclick","return confirm('确认要"+DropDownList1.SelectedItem.Text+"金额！');");
            // Response.Redirect(url) ends the response, so the role check below runs only when
            // both session values are present and non-empty.
            if(Session["USERNAME"] == null || Session["Role"] == null || Session["USERNAME"].ToString() == "" || Session["Role"].ToString() == "")
                Response.Redirect("login.aspx"); 
            else{
            
                string sRole=Session["Role"].ToString();
                // Role holds '#'-separated codes: "3#14" splits into {"3","14"} and passes on the
                // second. Only exact matches count, so "140" does not pass.
                string[] sRoles=sRole.Split(new char[] {'#'});
                bool isValidRole=false;
                for(int i=0;i<sRoles.Length;i++)
                    if( sRoles[i].Equals("14") || sRoles[i].Equals("0") )
                    {
                        isValidRole=true;
                        break;
                    }
                    if( isValidRole )
                    {
                        if(!Page.IsPostBack)
                        {
                            string username = Request.Params["username"].ToString();
                            string db=SafeTableName(Request.Params["db"].ToString());
                            CALDATO.ADOHelper db_sql = new CALDATO.ADOHelper();
                        
                            if(db_sql.conn.State==System.Data.ConnectionState.Closed)
                                db_sql.conn.Open();
                            // The table name is text built into the query, while the username
                            // travels as a parameter.
                            SqlCommand readcmd = new SqlCommand("select * from "+db+" where UserName=@UserName",db_sql.conn);
                            readcmd.Parameters.Add("@UserName",SqlDbType.NVarChar).Value=username;
                            // CommandBehavior.CloseConnection makes rs.Close() also close the
                            // connection.
                            SqlDataReader rs = readcmd.ExecuteReader(CommandBehavior.CloseConnection);
                            if(rs.Read())
                            {
                                Label1.Text = rs["UserName"].ToString();
                                Label2.Text = rs["id"].ToString();
                                Label4.Text = rs["Money"].ToString();
                            }
                            else
                            {
                                // The back target is the referring page, or UserSearchadv.aspx
                                // when there is no referrer.
                                CALDATO.ADOHelper.alertmsg("没有此用户的数据！",Request.UrlReferrer==null ? "UserSearchadv.aspx" : Request.UrlReferrer.ToString());
                            }
                            rs.Close();
                        }
                    }
                    else
                    {
                        Response.Redirect("NoAuthor.aspx");
                    }
                
            }
        }

        /// <summary>
        /// Keeps only letters, digits and '_', dropping everything else: "Web Host;--" becomes
        /// "WebHost". char.IsLetterOrDigit also accepts non-Latin letters.
        /// </summary>
        private static string SafeTableName(string name)
        {
            System.Text.StringBuilder sb=new System.Text.StringBuilder();
            foreach(char ch in name)
                if(char.IsLetterOrDigit(ch) || ch=='_')
                    sb.Append(ch);
            return sb.ToString();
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
			this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
		
		  
        private void Button2_Click(object sender, System.EventArgs e)
        {
            // Blank input skips all database work and only shows an alert.
            if(TextBox3.Text.Trim()!="")
            {
            double money=0;
            double m=0;
            string type="入账";
            string beizhu=CALDATO.ADOHelper.inputText(TextBox4.Text);
            if(TextBox3.Text.Trim()!="")
                money=Convert.ToDouble(TextBox3.Text);
            // The first dropdown item means add and any other item means subtract, so an amount of
            // 50 with the second item gives m = -50.
            if(!DropDownList1.Items[0].Selected)
                m-=money;
            else
                m+=money;
            CALDATO.ADOHelper db_sql=new CALDATO.ADOHelper();
                double umoney=0;
            string table=SafeTableName(Request.Params["db"].ToString());
            if(db_sql.conn.State==System.Data.ConnectionState.Closed)
                db_sql.conn.Open();
            SqlCommand readcmd=new SqlCommand("select * from "+table+" where UserName=@UserName",db_sql.conn);
            readcmd.Parameters.Add("@UserName",SqlDbType.NVarChar).Value=Label1.Text.Trim();
            // The current balance is read so the finance record can store the balance after the
            // change.
            SqlDataReader rsu=readcmd.ExecuteReader(CommandBehavior.CloseConnection);
            if(rsu.Read())
            {
                umoney=Convert.ToDouble(rsu["Money"].ToString());
                rsu.Close();
            }
            else
            {
                rsu.Close();
                CALDATO.ADOHelper.alertmsg("用户不存在！","UserSearchadv.aspx");
            }
            // The update is relative (Money=Money+m) instead of writing umoney+m back. m is put
            // into the SQL text with double's default ToString.
            string sqlstr="update "+table+" set Money=Money+"+m+" where UserName=@UserName";
            // The reader above closed the connection, so it is reopened here before the
            // transaction starts.
            if(db_sql.conn.State==System.Data.ConnectionState.Closed)
                db_sql.conn.Open();
            SqlCommand cmd = new SqlCommand(sqlstr,db_sql.conn);
            cmd.Parameters.Add("@UserName",SqlDbType.NVarChar).Value=Label1.Text;
            // The update and the insert share this command and transaction, so they commit or roll
            // back together.
            SqlTransaction mytrans=db_sql.conn.BeginTransaction();
            cmd.Transaction=mytrans;
            //添加资产记录
            try 
            {
            cmd.ExecuteNonQuery();
            // This compares the raw parameter, not the filtered table name.
            if(Request.Params["db"].ToString()=="WebsiteHost")
            {
                // @UserName is reused from the update because the parameter stays on cmd.
                // RewardMoney gets m and Surplusamount gets m+umoney: Money 200 with m = -50
                // stores 150.
                cmd.CommandText="insert into FinanceWeb(AffairsType,WebUserName,AdvPeriod,AdvListAdvTitle,ClosebookMoney,RewardMoney,PayTotalMoney,ProcedureMoney,TaxMoney,PayMoney,Surplusamount,Remarks,AddTime) values('3',@UserName,'"+DateTime.Now.ToShortDateString()+"','',0.0,"+m+",0.0,0.0,0.0,0.0,"+(m+umoney)+",@Remarks,'"+DateTime.Now.ToString()+"')";
                cmd.Parameters.Add("@Remarks",SqlDbType.NVarChar).Value=beizhu;
            }
            else
            {
                // m = 0 keeps the credit label.
                if(m < 0)
                    type="扣款";
                cmd.CommandText="insert into FinanceAdv(AffairsType,UserName,OperationName,TotalEnter,TotaGoto,Commission,Surplusamount,Remarks,Ip,AddTime) values('"+type+"',@UserName,@OperationName,"+m+",0.0,0.0,"+(m+umoney)+",'扣除/增加','"+Request.UserHostAddress.ToString()+"','"+DateTime.Now.ToShortDateString()+"')";
                cmd.Parameters.Add("@OperationName",SqlDbType.NVarChar).Value=Session["USERNAME"].ToString();
            }
            
            cmd.ExecuteNonQuery();
            mytrans.Commit();
            
            // On success the input panel is hidden and Label3 is shown in its place.
            Panel1.Visible=false;
            Label3.Visible=true;
            }
            catch
            {
                // Any failure in either statement rolls back both and shows a browser alert.
                mytrans.Rollback();
                Response.Write("<script>alert('数据操作发生错误！')</script>");
            }
            finally
            {
                db_sql.conn.Close();
            }
    
            }
            else
            {
            Response.Write("<script>alert('不能输入空格!')</script>");
            }

        }




    }
}
