/*
 * Lets a user whose session role list includes 7 or 0 add a row to the Template table. Page_Load
 * sends the user to login.aspx when the session name or role is missing or empty, and to
 * NoAuthor.aspx when no role code matches. Button1 checks the number field and inserts the row
 * through a DataSet and SqlCommandBuilder, while Button2 goes back to JsTemplate.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CALDATO;
namespace WebApplication2.Admin
{
	public class AddTemplate : System.Web.UI.Page
	{
		/// <summary>
		/// TextBox1 to TextBox4 feed the bh, Title, Template and Remarks columns, in that order.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		protected System.Web.UI.WebControls.TextBox TextBox4;
	

		/// <summary>
		/// 权限控制„„
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
				if (Session["USERNAME"]==null ||Session["Role"]==null || Session["USERNAME"].ToString()==""||Session["Role"].ToString()=="")
				{
					Response.Redirect("login.aspx");
					return ;
				}
				else
				{
					string Role;
					string [] roles;
					bool flag=false;
					Role = Session["Role"].ToString();
					// Role holds '#'-separated codes; for example "3#7" splits to ["3","7"] and
					// passes on the second entry.
					roles = Role.Split('#');
					for (int i=0;i<roles.Length;i++)
					{
						if(roles[i].Equals("7")||roles[i].Equals("0"))
						{
							flag=true;
							break;
						}
					}
					if(!flag)
                        Response.Redirect("NoAuthor.aspx");
				}
		
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Only the bh text is checked here; the other three fields are written as typed.
			if(isnumber(this.TextBox1.Text))
			{
			string bh=this.TextBox1.Text;
			string title=this.TextBox2.Text;
			string tmp=this.TextBox3.Text;
			string mark=this.TextBox4.Text;
			DateTime Ltime=DateTime.Now;
			ADOHelper help=new ADOHelper();
			DataSet ds=new DataSet();
			// The whole table is selected so the adapter knows the column schema;
			// SqlCommandBuilder then derives the INSERT that Update sends for the single added
			// row.
			SqlDataAdapter sd=new SqlDataAdapter("select * from Template",help.conn);
			if (help.conn.State == ConnectionState.Closed)
				help.conn.Open();
			sd.Fill(ds);
			SqlCommandBuilder builder = new SqlCommandBuilder(sd);
			DataRow dr=ds.Tables[0].NewRow();
			dr.BeginEdit();
			dr["bh"]=bh;
			dr["Title"]=title;
			dr["Template"]=tmp;
			dr["Remarks"]=mark;
			// AddTime gets the current date only, formatted as a short date string by the server
			// culture.
			dr["AddTime"]=Ltime.ToShortDateString();
			dr.EndEdit();
			ds.Tables[0].Rows.Add(dr);
			sd.Update(ds,ds.Tables[0].TableName);
			help.conn.Close();
			ADOHelper.alertmsg("添加完成!","JsTemplate.aspx");
			}
			else
				Response.Write("<script>alert('编号应为数值！')</script>");

		}

		private bool isnumber(string str)
		{
			// Returns true for an empty string because the loop never runs; Char.IsNumber also
			// accepts non-ASCII numeric characters, so "12a" is rejected but "" passes.
			int leng=str.Length;
			for(int i=0;i<leng;i++)
				if(!Char.IsNumber(str[i]))
					return false;

			return true;
		}
		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("JsTemplate.aspx");
		}
	}
}
