/*
 * Lists Template rows twenty to a page in DataGrid1 for sessions whose Role contains token 17 or
 * 0, with paging, row deletion and links to the edit and add pages. Bind is the single refresh
 * point: it fetches one page, recounts the table and writes the current page, page count and total
 * into Label1, Label2 and Label4. Those labels carry the paging state across postbacks, and gopage
 * and the drop-down read them back to choose the page to bind next.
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
namespace WebApplication2.Admin
{
	/// <summary>
	/// JsTemplate 的摘要说明。
	/// </summary>
	public class JsTemplate : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton LinkButton4;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.ImageButton ImageButton3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["Role"]==null || Session["USERNAME"].ToString()=="" || Session["Role"].ToString()=="")
			{
				Response.Redirect("login.aspx");
			}
			else
			{
				// Role holds '#'-separated tokens, e.g. "3#17" splits into "3" and "17" and the
				// second matches; tokens are compared whole, so "170" would not match.
				string _role=Session["Role"].ToString();
				string[] _userrole=_role.Split('#'); 
				bool isRole=false;
				for (int i=0;i<_userrole.Length;i++)
				{
					if(_userrole[i].Equals("17")||_userrole[i].Equals("0"))
					{
						isRole=true;
						break;
					}					
				}
				if(isRole)
				{
					// Only the first request binds page 1; on postbacks the event handlers call
					// Bind themselves.
					if (!this.IsPostBack) 
					{
						Label3.Visible=false;
						Bind(1);
					}
				}
				else
				{
					Response.Redirect("NoAuthor.aspx");
				}					
			}
		}
		
		private void Bind(int record)			 //绑定记录
		{
			int pagesize;			
			int pagecount;
			int currec;			  			   				 
			pagesize=20;	  //每页记录数量		    
			// currec is the zero-based row offset: page 3 gives (3-1)*20 = 40, so Fill skips 40
			// rows and keeps rows 41 to 60 of the id-descending order.
			currec=(record-1)*pagesize;
			string _sqlconnstr=ConfigurationSettings.AppSettings["ConnectionString"];
			SqlConnection sqlconn=new SqlConnection(_sqlconnstr);  
			SqlDataAdapter sqladp=new SqlDataAdapter("select * from Template order by id desc",sqlconn);
			DataSet ds=new DataSet();
			sqladp.Fill(ds,currec,pagesize,"websit");
			DataGrid1.DataSource=ds;
			DataGrid1.DataBind();
			sqlconn.Close(); 
			SqlCommand cmd=new SqlCommand("select count(*) from Template",sqlconn);
			sqlconn.Open();		  	 
			int total=(int)cmd.ExecuteScalar();   
			sqlconn.Close();
			// Rounds up: 45 rows give 45/20 = 2 plus 1 for the remainder, so 3 pages; 40 rows give
			// exactly 2; an empty table gives 0.
			pagecount=total%pagesize==0?total/pagesize:total/pagesize+1;
			Label2.Text=pagecount.ToString();
			if (DataGrid1.Items.Count > 0)
			{
				Label1.Text=record.ToString();
				Label4.Text=total.ToString();
				DropDownList1.Items.Clear();
				 
				// Adds one drop-down entry per page, numbered from 1, and preselects the current
				// page at index record-1.
				for(int i=1;i <= int.Parse(Label2.Text);i++)
					DropDownList1.Items.Add(i.ToString());
				DropDownList1.SelectedIndex=int.Parse(Label1.Text)-1;
			}
			else
			{
				Label1.Text="0";
				Label4.Text="0";
				DropDownList1.Items.Clear();
			}	  
			// First and previous are enabled past page 1, next and last before the final page;
			// with no rows pagecount is 0, so all four stay disabled.
			LinkButton1.Enabled=record>1?true:false;
			LinkButton2.Enabled=record>1?true:false;
			LinkButton3.Enabled=(record<pagecount)?true:false;	  	 
			LinkButton4.Enabled=(record<pagecount)?true:false;	   	
		}
		private void gopage(object sender, System.EventArgs e)   //获取选择的页
		{
			// The current page and page count come from the labels Bind filled, not from the
			// database.
			int record= Convert.ToInt32(Label1.Text);
			int recount= Convert.ToInt32(Label2.Text);
			string argument =((LinkButton)sender).CommandArgument;
			// CommandArgument must match these strings exactly, including "frist"; any other value
			// rebinds the current page unchanged.
			switch (argument)
			{
				case "pre":
					if(record>1)  record-=1;break;
				case "next":
					if(record<recount) record+=1;break;
				case "frist":
					record=1;break;
				case "end":
					record=recount;break;
			}
			Bind(record);
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.DataGrid1.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_ItemCommand);
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.ImageButton3.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton3_Click);
			this.LinkButton1.Click += new System.EventHandler(this.gopage);
			this.LinkButton2.Click += new System.EventHandler(this.gopage);
			this.LinkButton3.Click += new System.EventHandler(this.gopage);
			this.LinkButton4.Click += new System.EventHandler(this.gopage);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Adds a browser confirm to each row's delete button, so cancelling makes onclick
			// return false and no postback is sent; items without that control return null and are
			// skipped.
			ImageButton b=(ImageButton)e.Item.FindControl("ImageButton2");
			if(b!=null)
				b.Attributes.Add("onclick","return confirm('确认删除！？');"); 				
		}

		private void DataGrid1_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{   
 
			String id = Convert.ToString(DataGrid1.DataKeys[e.Item.ItemIndex]);


			// Commands are compared in lower case; after a delete the grid goes back to page 1
			// rather than the page it was on.
			if(e.CommandName.ToLower()=="delete")
			{
				ADOHelper db=new ADOHelper();			
				db.execSql("delete from Template where id='"+ id.Replace("'","''") +"'");
				Bind(1);
			}
			if(e.CommandName.ToLower()=="edit")
			{
				Response.Redirect("ModifJsTemplate.aspx?id="+id);  
			}			  
		}		 

		private void ImageButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("AddTemplate.aspx");				
		}

		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Bind(int.Parse(DropDownList1.SelectedItem.Text));
		}
	}
}
