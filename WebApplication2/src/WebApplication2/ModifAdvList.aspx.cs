/*
 * Edits one AdvList row, chosen by the id request parameter, for sessions whose Role contains
 * token 8 or 0. The first request reads the row into a label, seven drop-downs, three date inputs
 * and nine text boxes, using ddlselect to match stored codes to drop-down values. A missing row
 * raises an alert that points back to the referring page or to AdvList.aspx. btnok_Click reads the
 * same id again, copies every field onto the loaded row and saves it through a data adapter, while
 * Btncancel returns to the list without saving.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CALDATO;
namespace WebApplication2
{
	/// <summary>
	/// ModifAdvList 的摘要说明。
	/// </summary>
	public class ModifAdvList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Lbaccount;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.DropDownList DDLAdvtype;
		protected System.Web.UI.WebControls.DropDownList DDLPay;
		protected System.Web.UI.WebControls.DropDownList DDLAdvCatalog;
		protected System.Web.UI.WebControls.DropDownList DDLEndAdv;
		protected System.Web.UI.WebControls.DropDownList DDLIsExamine;
		protected System.Web.UI.WebControls.DropDownList DDLAdvState;
		protected System.Web.UI.WebControls.DropDownList DDLCheck;
		protected System.Web.UI.WebControls.TextBox Textbox5;
		protected System.Web.UI.WebControls.TextBox Textbox6;
		protected System.Web.UI.WebControls.TextBox Textbox7;
		protected System.Web.UI.WebControls.TextBox Textbox8;
		protected System.Web.UI.WebControls.TextBox Textbox9;
		protected System.Web.UI.WebControls.TextBox Textbox10;
		protected System.Web.UI.WebControls.TextBox Textbox11;
		protected System.Web.UI.WebControls.TextBox Textbox12;
		protected System.Web.UI.WebControls.TextBox Textbox13;
		protected System.Web.UI.WebControls.Button Btncancel;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator3;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator4;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator6;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator7;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator5;
		protected System.Web.UI.HtmlControls.HtmlInputText begin_date_b;
		protected System.Web.UI.HtmlControls.HtmlInputText end_date_b;
		protected System.Web.UI.HtmlControls.HtmlInputText date;
		protected System.Web.UI.WebControls.Button btnok;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["USERNAME"]==null || Session["Role"]==null || Session["USERNAME"].ToString()=="" || Session["Role"].ToString()=="")
			{
				Response.Redirect("login.aspx");
			}
			else
			{
				string _role=Session["Role"].ToString();
				string[] _userrole=_role.Split('#'); 
				bool isRole=false;
				for (int i=0;i<_userrole.Length;i++)
				{
					if(_userrole[i].Equals("8")||_userrole[i].Equals("0"))
					{
						isRole=true;
						break;
					}					
				}
				if(isRole)
				{
					// The form is filled only on the first request, so the user's edits survive in
					// the controls on the save postback.
					if (!this.IsPostBack)
					{
						string id=Request.Params["id"].ToString();
						ADOHelper ado=new ADOHelper();
						SqlDataReader read=ado.getReader("select * from AdvList where id='"+id.Replace("'","''")+"'");
						if(read.Read())
						{
							this.Lbaccount.Text=read["AdvUserName"].ToString(); 
							this.TextBox1.Text=read["AdvTitle"].ToString();

							// Drop-downs are matched by item value, not by position as on the
							// detail page; a code with no matching item leaves the default
							// selection.
							ddlselect(read["AdvType"].ToString(),DDLAdvtype);
							ddlselect(read["Payperiod"].ToString(),DDLPay);
							ddlselect(read["Advcatalog"].ToString(),DDLAdvCatalog);
							ddlselect(read["EndAdv"].ToString(),DDLEndAdv);
							ddlselect(read["IsExamine"].ToString(),DDLIsExamine);
							ddlselect(read["AdvAppearance"].ToString(),DDLAdvState);
							ddlselect(read["AcceptAppearance"].ToString(),DDLCheck);

							// Dates are shown with the short date pattern "d" of the current
							// thread culture, and that text is what the save later writes back.
							this.begin_date_b.Value=Convert.ToDateTime(read["Bdata"]).ToString("d");
							this.end_date_b.Value=Convert.ToDateTime(read["Edata"]).ToString("d");
							this.date.Value=read["AddData"].ToString();

							this.Textbox5.Text=read["TotalMoney"].ToString();
							this.Textbox6.Text=read["GotoMoney"].ToString();
							this.Textbox7.Text=read["Unitprice"].ToString();
							this.Textbox8.Text=read["BudgetMoney"].ToString();
							this.Textbox9.Text=read["Commission"].ToString();
							this.Textbox10.Text=read["Quantity"].ToString();
							this.Textbox11.Text=read["Total"].ToString();
							this.Textbox12.Text=read["ComputeExplain"].ToString();
							this.Textbox13.Text=read["AdvIntroduce"].ToString();

							read.Close(); 

						}
						else
						{
							read.Close();
							// Falls back to AdvList.aspx when the browser sent no referrer.
							ADOHelper.alertmsg("数据不存在！",Request.UrlReferrer==null ? "AdvList.aspx" : Request.UrlReferrer.ToString());
						}						
					}
				}
				else
				{
					Response.Redirect("NoAuthor.aspx");
				}					
			}
		}

		//选中下拉框的值
		private void ddlselect(string text ,DropDownList ddl)
		{
			// Scans every item without stopping, so if values repeat the last match wins; an empty
			// list or no match changes nothing.
			for(int i=0;i<ddl.Items.Count;i++)
			{
				if (ddl.Items[i].Value==text)
				{
					ddl.SelectedIndex=i;
				}
			}		//下拉框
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
			this.btnok.Click += new System.EventHandler(this.btnok_Click);
			this.Btncancel.Click += new System.EventHandler(this.Btncancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnok_Click(object sender, System.EventArgs e)
		{
			// The id comes from the request again, so the postback URL must still carry it.
			string id=Request.Params["id"].ToString();
			ADOHelper ado=new ADOHelper();
			
			string AdvTitle=TextBox1.Text;
			string AdvType=DDLAdvtype.SelectedValue;
			string Payperiod=DDLPay.SelectedValue;
			string Advcatalog=DDLAdvCatalog.SelectedValue;
			string EndAdv=DDLEndAdv.SelectedValue;
			string IsExamine=DDLIsExamine.SelectedValue;
			string AdvAppearance=DDLAdvState.SelectedValue;
			string AcceptAppearance=DDLCheck.SelectedValue;
			string Bdata=begin_date_b.Value;
			string Edata=end_date_b.Value;
			string AddData=date.Value;
			// The four money fields are parsed as doubles before the row is loaded, so a
			// non-numeric entry throws and nothing is saved.
			double TotalMoney= Convert.ToDouble(Textbox5.Text);
			double GotoMoney=Convert.ToDouble(Textbox6.Text);
			double Unitprice=Convert.ToDouble(Textbox7.Text);
			double BudgetMoney=Convert.ToDouble(Textbox8.Text);
			string Commission=Textbox9.Text;
			string Quantity=Textbox10.Text;
			string Total=Textbox11.Text;
			string ComputeExplain=Textbox12.Text;
			string AdvIntroduce=Textbox13.Text;

			// The connection is not opened here; Fill and Update open and close it themselves when
			// it is closed.
			SqlConnection conn=ado.conn;
			
			DataSet mydataset=new DataSet();
			SqlDataAdapter myadapter=new SqlDataAdapter("select * from AdvList where id='"+id.Replace("'","''")+"'",conn);
			myadapter.Fill(mydataset,"new");
			// Required for Update even though the variable is never read: it registers with the
			// adapter and builds the UPDATE from the select, which needs the table's primary key.
			SqlCommandBuilder mybuilder=new SqlCommandBuilder(myadapter);
			// Rows[0] is the single row the select returned for this id.
			DataRow dr=mydataset.Tables[0].Rows[0];
			dr.BeginEdit();
			dr["AdvIntroduce"]=AdvIntroduce;
			dr["Advcatalog"]=Advcatalog; 
			// EndAdv must be numeric text from 0 to 255 for the byte conversion; the other
			// drop-down values are stored as their text.
			dr["EndAdv"]=Convert.ToByte(EndAdv);
			dr["IsExamine"]=IsExamine;
			dr["AdvAppearance"]=AdvAppearance;
			dr["ComputeExplain"]=ComputeExplain;   
			dr["Total"]=Total;
			dr["Quantity"]=Quantity;
			dr["Commission"]=Commission; 
			dr["BudgetMoney"]=BudgetMoney;
			dr["Unitprice"]=Unitprice;
			dr["GotoMoney"]=GotoMoney;
			dr["TotalMoney"]=TotalMoney; 
			dr["AcceptAppearance"]=AcceptAppearance;  
			// The date inputs are assigned as text, so their format has to convert to the column's
			// type.
			dr["Bdata"]=Bdata;
			dr["Edata"]=Edata;
			dr["AddData"]=AddData;
			dr["AdvType"]=AdvType; 
			dr["AdvTitle"]=AdvTitle;
			dr["Payperiod"]=Payperiod;
			 			
			dr.EndEdit();
			// Update sends only the modified row; the alert then points back to AdvList.aspx.
			myadapter.Update(mydataset,"new");			
			conn.Close();
			ADOHelper.alertmsg("修改成功！","AdvList.aspx");			   
		}

		private void Btncancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AdvList.aspx");
		}
	}
}
