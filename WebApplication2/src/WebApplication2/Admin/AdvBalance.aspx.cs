/*
 * Settles the earnings of one advertisement, given by the id query parameter, to the website hosts
 * that showed it. Page_Load applies the same session role check as the other admin pages and, on
 * first load, fills labels with the ad's totals and unsettled sums and sets the begdate/enddate
 * range from the ad's pay period. Button1 previews the sums of IsPayment='1' rows in that range,
 * or of everything up to enddate when CheckBox1 is checked, and shows panel pl1 only when it finds
 * something. Button2 then, per web user, credits WebsiteHost.Money, logs a FinanceWeb row and
 * marks the counted rows IsPayment='2', each user in its own transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CALDATO;

namespace WebApplication2.Admin
{
	/// <summary>
	/// AdvBalance 的摘要说明。
	/// </summary>
	public class AdvBalance : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Label3 keeps the AdvListId across postbacks; Button1 reads it back to build its queries.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label20;
		protected System.Web.UI.WebControls.Label Label21;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Label Label1;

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
					roles = Role.Split('#');
					for (int i=0;i<roles.Length;i++)
					{
						// Passes when any '#'-separated role code is 7 or 0.
						if(roles[i].Equals("7")||roles[i].Equals("0"))
						{
							flag=true;
							break;
						}
					}
					if(flag)
		{
			// Data loads only on the first request, so pay does not reset a date range the user
			// edited before posting back.
			if (!this.Page.IsPostBack)
			{
			string id= Request.Params["id"].ToString();  
			ADOHelper help=new ADOHelper();
			SqlDataReader read=help.getReader("select TotalMoney,GotoMoney,Unitprice,Payperiod,AdvTitle,AdvListId,AdvDetailed from AdvList,AdvCount where AdvList.id='"+sqlstr(id)+"' and AdvList.id=AdvCount.AdvListId and IsTemp='1'");
			if(!read.Read())
			{
				read.Close();
				ADOHelper.alertmsg("没有数据！","AdvFinance.aspx");
			}
			string AdvListId=read["AdvListId"].ToString();
			Label3.Text=AdvListId;
			Label2.Text=read["AdvTitle"].ToString();
			// Payperiod 1 to 6 picks the label text and the range length via pay; a value outside
			// 1 to 6 sets neither the label nor the dates.
			switch(Convert.ToInt32(read["Payperiod"].ToString()))
			{
				case 1:
					Label22.Text="日付";
					pay(1);
					break;
				case 2:
					Label22.Text="周付";
					pay(2);
					break;
				case 3:
					Label22.Text="月付";
					pay(3);
					break;
				case 4:
					Label22.Text="季付";
					pay(4);
					break;
				case 5:
					Label22.Text="年付";
					pay(5);
					break;
				case 6:
					Label22.Text="其它";
					pay(6);
					break;
			}
			Label4.Text=read["TotalMoney"].ToString();
			Label5.Text=read["GotoMoney"].ToString();
			Label6.Text=read["Unitprice"].ToString();
			read.Close();
			// Sums rows whose IsPayment is not '1'; isempty turns the empty text of a NULL sum
			// into "0" so Button1 can parse Label9.
			read=help.getReader("select sum(Quantity)as Quantity,sum(ShowQuantity)as ShowQuantity,sum(money)as money  from AdvCount where AdvListId='"+sqlstr(AdvListId)+"'and IsPayment!='1'");
			read.Read();
			Label7.Text=isempty(read["Quantity"].ToString());
			Label8.Text=isempty(read["ShowQuantity"].ToString());
			Label9.Text=isempty(read["money"].ToString());
			read.Close();
			// Latest AddTime among rows with IsPayment=2, shown as the last settlement date;
			// Label1 stays blank when there is none.
			read=help.getReader("SELECT MAX(AddTime)as AddTime FROM AdvCount where IsPayment=2 and AdvListId='"+sqlstr(id)+"'");
			read.Read();
			if(read["AddTime"].ToString()!="")
			{
				Label1.Text=Convert.ToDateTime(read["AddTime"]).ToShortDateString();
				}
			read.Close();

			//检查时间范围内广告是否结算
			string begin_date=this.begdate.Value;
			// Counts IsPayment=1 rows dated on or before the range start; if any exist, Button1
			// asks the user to confirm before it runs.
			int result=help.execExecuteScalar("select count(*) from AdvCount where AdvListId='"+sqlstr(Label3.Text)+"' and IsPayment=1 and AddTime<='"+sqlstr(begin_date)+"'");
			help.Dispose();
			if(result>0)
				Button1.Attributes.Add("onclick","return confirm('在此段时间之前有未结算的数据！是/否继续！');");
			}

					}
					else
                        Response.Redirect("NoAuthor.aspx");
				}
		}

		private void pay(int p)
		{
			// Sets enddate to today and begdate back by 1, 7, 30, 90 or 365 days for p 1 to 5; for
			// example p=2 on the 10th gives a begdate of the 3rd, and any other p makes both dates
			// today.
			DateTime now=DateTime.Now;
			this.enddate.Value=now.ToShortDateString();
			switch(p)
			{
				case 1:
					this.begdate.Value=now.AddDays(-1).ToShortDateString();
					break;
				case 2:
					this.begdate.Value=now.AddDays(-7).ToShortDateString();
					break;
				case 3:
					this.begdate.Value=now.AddDays(-30).ToShortDateString();
					break;
				case 4:
					this.begdate.Value=now.AddDays(-90).ToShortDateString();
					break;
				case 5:
					this.begdate.Value=now.AddDays(-365).ToShortDateString();
					break;
				default:
					this.begdate.Value=now.ToShortDateString();
					break;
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
			this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void Button1_Click(object sender, System.EventArgs e)
		{
			ADOHelper help=new ADOHelper();
			SqlDataReader read;
			// Unchecked: Label10 gets unsettled money outside the range and the second query
			// totals rows inside it; checked: Label10 gets money on or after enddate and the
			// totals cover everything up to enddate.
			if(!CheckBox1.Checked)
			{
				read=help.getReader("select sum(money)as money  from AdvCount where AdvListid='"+sqlstr(Label3.Text)+"' and IsPayment='1' and (AddTime<='"+sqlstr(this.begdate.Value)+"' or AddTime>='"+sqlstr(this.enddate.Value)+"')");
				read.Read();
				Label10.Text=isempty(read["money"].ToString());
				read.Close();
				read=help.getReader("select sum(Quantity)as Quantity,sum(ShowQuantity)as ShowQuantity,sum(money)as money  from AdvCount where AdvListid='"+sqlstr(Label3.Text)+"' and IsPayment='1' and AddTime>='"+sqlstr(this.begdate.Value)+"' and AddTime<='"+sqlstr(this.enddate.Value)+"'");
			}
			else
			{
				read=help.getReader("select sum(money)as money  from AdvCount where AdvListid='"+sqlstr(Label3.Text)+"' and IsPayment='1' and AddTime>='"+sqlstr(this.enddate.Value)+"'");
				read.Read();
				Label10.Text=isempty(read["money"].ToString());
				read.Close();
				read=help.getReader("select sum(Quantity)as Quantity,sum(ShowQuantity)as ShowQuantity,sum(money)as money  from AdvCount where AdvListid='"+sqlstr(Label3.Text)+"' and IsPayment='1' and AddTime<='"+sqlstr(this.enddate.Value)+"'");

			}
			read.Read();
			Label18.Text=Label6.Text;
			Label19.Text=isempty(read["Quantity"].ToString());
			Label20.Text=isempty(read["ShowQuantity"].ToString());
			Label21.Text=isempty(read["money"].ToString());

			// This text comparison treats the result as empty only when all three sums read
			// exactly "0"; then pl1 is hidden and Label23 shown instead.
			if(Label19.Text!="0"||Label20.Text!="0"||Label21.Text!="0")
			{
			// Label16 adds the earlier unsettled money to this range's money, and Label17 adds
			// GotoMoney on top; for example 100 and 50 give 150, and with Label5 at 200 Label17
			// shows 350.
			Label16.Text=(Convert.ToDouble(Label9.Text)+Convert.ToDouble(Label21.Text)).ToString();
			Label17.Text=(Convert.ToDouble(Label5.Text)+Convert.ToDouble(Label16.Text)).ToString();
				pl1.Visible=true;
				Label23.Visible=false;
			}
			else
			{
				pl1.Visible=false;
				Label23.Visible=true;
			}
				

			read.Close();
			
			

		}



	
		private void Button2_Click(object sender, System.EventArgs e)
		{
			
			// pl1 is visible only after a Button1 preview found data, so settlement runs only
			// after such a preview.
			if(pl1.Visible==true)
			{
			string id= Request.Params["id"].ToString();
			ADOHelper help=new ADOHelper();
			DataSet ds;
			if(!CheckBox1.Checked)
				ds=help.getDataset("select sum(money)as money,WebUserName from AdvCount where AdvListId='"+sqlstr(id)+"' and IsPayment='1'  and AddTime>='"+sqlstr(this.begdate.Value)+"' and AddTime<='"+sqlstr(this.enddate.Value)+"' group by WebUserName");
			else
			{
				ds=help.getDataset("select sum(money)as money,WebUserName from AdvCount where AdvListId='"+sqlstr(id)+"' and IsPayment='1' and AddTime<='"+sqlstr(this.enddate.Value)+"' group by WebUserName");
				// With CheckBox1 checked the range has no start, so begdate is replaced by a text
				// used only in the period string written to FinanceWeb.
				this.begdate.Value="投放开始 ";
			}
			string time=this.begdate.Value+"至"+this.enddate.Value;


			// Each web user gets a new connection and transaction; a failure rolls back only that
			// user and stops the loop, while users already committed stay settled.
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				SqlConnection myconn = new SqlConnection(ADOHelper.ConnectionString());
				string myscom = "update WebsiteHost set Money=Money+"+Convert.ToDouble(ds.Tables[0].Rows[i]["money"].ToString())+" where UserName='"+sqlstr(ds.Tables[0].Rows[i]["WebUserName"].ToString())+"'";
				SqlCommand mycom=new SqlCommand(myscom,myconn);
				myconn.Open();
				SqlTransaction myst ;
				myst=myconn.BeginTransaction();
				mycom.Transaction=myst;

				
			
				try
				{					
					mycom.ExecuteNonQuery();
                    //交易
					mycom.CommandText="insert into FinanceWeb(AffairsType,WebUserName,AdvListAdvTitle,ClosebookMoney,AdvPeriod,RewardMoney,PayTotalMoney,ProcedureMoney,TaxMoney,PayMoney,Remarks,AddTime) values('1','"+sqlstr(ds.Tables[0].Rows[i]["WebUserName"].ToString())+"','"+sqlstr(Label2.Text)+"',"+Convert.ToDouble(ds.Tables[0].Rows[i]["money"].ToString())+",'"+sqlstr(time)+"',0,0,0,0,0,'结算','"+DateTime.Now.ToShortDateString()+"')";
					mycom.ExecuteNonQuery();	
					// The update uses the same user and date filters as the grouping query, so the
					// rows whose money was just credited are the ones marked IsPayment='2'.
					if(!CheckBox1.Checked)
                        mycom.CommandText="update AdvCount set IsPayment='2' where AdvListId='"+sqlstr(id)+"' and IsPayment='1' and WebUserName='"+sqlstr(ds.Tables[0].Rows[i]["WebUserName"].ToString())+"' and AddTime>='"+sqlstr(this.begdate.Value)+"' and AddTime<='"+sqlstr(this.enddate.Value)+"'";
					else
                        mycom.CommandText="update AdvCount set IsPayment='2' where AdvListId='"+sqlstr(id)+"' and WebUserName='"+sqlstr(ds.Tables[0].Rows[i]["WebUserName"].ToString())+"' and IsPayment='1' and AddTime<='"+sqlstr(this.enddate.Value)+"'";

					mycom.ExecuteNonQuery();	
					myst.Commit();	
				}
				catch
				{
					myst.Rollback();
					ADOHelper.alertmsg("发生错误，事务终止！！","AdvFinance.aspx");
					break;
				}
				finally
				{
					myconn.Close();
				}
				
			}
			
			ADOHelper.alertmsg("结算完成！","AdvFinance.aspx");
			}
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AdvFinance.aspx");

		}

		private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking the box hides panel pl; Button1 and Button2 then ignore begdate and filter
			// by enddate alone.
			if(CheckBox1.Checked)
				pl.Visible=false;
			else
				pl.Visible=true;

		}
		
		/// <summary>
		/// 转换数据
		/// </summary>
		private string isempty(string str)
		{
			// Only an exactly empty string becomes "0"; the empty text of a NULL SUM is the usual
			// case.
			if (str =="")
				return "0";
				else
				return str;
		}

		/// <summary>
		/// 转义SQL字符串
		/// </summary>
		private string sqlstr(string str)
		{
			// Doubles single quotes so a value can sit inside a quoted SQL literal, for example
			// it's becomes it''s; null is returned unchanged.
			if (str == null)
				return str;
			return str.Replace("'","''");
		}

		protected System.Web.UI.WebControls.Panel pl;
		protected System.Web.UI.WebControls.Panel pl1;
		protected System.Web.UI.WebControls.Label Label23;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.HtmlControls.HtmlInputText begin_date_b;
		protected System.Web.UI.HtmlControls.HtmlInputText end_date_b;
		protected System.Web.UI.HtmlControls.HtmlInputText date;
		protected System.Web.UI.HtmlControls.HtmlInputText Text1;
		/// <summary>
		/// begdate and enddate hold the range as short-date strings; pay fills them and both
		/// buttons read them back into their SQL.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputText begdate;
		protected System.Web.UI.HtmlControls.HtmlInputText enddate;
		protected System.Web.UI.WebControls.Label Label22;
	}
}
