/*
 * Login control: Button1 looks up a SystemUser row whose name matches the trimmed, filtered user
 * id and whose PassWord matches the encrypted input. On a match it stores name and role in
 * Session, logs a success row to FinanceLogin, stamps Register with the current time and
 * redirects. Otherwise it shows an alert and logs a failure row. Button2 clears both boxes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace temp
{
	/// <summary>
	///		WebUserControl1 的摘要说明。
	/// </summary>
	public class WebUserControl1 : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox userid;
		protected System.Web.UI.WebControls.TextBox userpwd;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			//把数据直接插入数据库
			CALDATO.ADOHelper  ado=new CALDATO.ADOHelper();//定义数据库访问类对象
			string   用户名= userid.Text;     //签到人
			DateTime   日期时间=DateTime.Now; //签到时间
			string   Ip地址= Request.UserHostAddress.ToString();//签到人Ip地址
			// Single quotes are doubled so the URL can sit inside a quoted SQL literal.
			string   访问的网址 = Request.Url.ToString().Replace("'", "''");       //签到的网址
			string 操作类型="登录失败!";
			string 操作类型1="登录成功!";
			// The password is compared in its encrypted form, so stored values must use the same
			// Encrypt.
			SqlDataReader   dataReader=ado.getReader("Select UserName,Role from SystemUser where UserName='"+CALDATO.ADOHelper.inputText(userid.Text.Trim())+"' and PassWord='"+CALDATO.ADOHelper.Encrypt(userpwd.Text)+"'");
			if(dataReader.Read())
			{
				Session["USERNAME"]=dataReader["UserName"].ToString();
				Session["ROLE"]=dataReader["Role"].ToString();
				dataReader.Close();
				// The success row sets Affairs to '3', while the failure row leaves that column
				// out.
				ado.execSql("insert into FinanceLogin(Affairs,AffairsType,UserName,DataAndTime,ip,webPage,Remarks) values('3','登录','"+CALDATO.ADOHelper.inputText(用户名)+"','"+日期时间+"','"+Ip地址+"','"+访问的网址+"','"+操作类型1+"')");    //自动签到
				//修改登录日期
				ado.execSql("update SystemUser set Register='"+日期时间+"' where UserName='"+CALDATO.ADOHelper.inputText(userid.Text.Trim())+"'");
				Response.Redirect("~/Admin/main.aspx");
			}
			else
			{
				dataReader.Close();
				Response.Write("<script>alert(\"用户名或密码有误！\")</script>");
				//记录到数据库
				ado.execSql("insert into FinanceLogin(AffairsType,UserName,DataAndTime,ip,webPage,Remarks) values('登录','"+CALDATO.ADOHelper.inputText(用户名)+"','"+日期时间+"','"+Ip地址+"','"+访问的网址+"','"+操作类型+"')");    //自动签到
			}
		}

		/// <summary>
		/// Only empties the two text boxes; no session or database state is touched.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			userid.Text="";
			userpwd.Text="";
		}

	}
}
