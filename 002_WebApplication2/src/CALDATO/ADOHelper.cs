namespace CALDATO
{
	using System;
	/// <summary>
	/// ADOHelper 的摘要说明。
	/// </summary>
	public class ADOHelper
	{
	

		public System.Data.SqlClient.SqlConnection conn;
		private static string m_ConnectionString;
		public ADOHelper()
		{
	
			conn= new System.Data.SqlClient.SqlConnection(ConnectionString());
		  

		}
		
	  
		/// <summary>
		/// 获取Dataset
		/// </summary>
		public System.Data.DataSet getDataset(string cmd)
		{
     this.CheckConnection();
			System.Data.DataSet ds = new System.Data.DataSet();
			try
			{
	

		  System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmd, this.conn);
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				da.SelectCommand = command;
				da.Fill(ds);
			}
			catch (System.Data.SqlClient.SqlException e)
			{
				throw new Exception("Error in SQL", e);
			}

			this.Dispose();
			return ds;
		}

		/// <summary>
		/// 获取Reader
		/// </summary>
		public System.Data.SqlClient.SqlDataReader getReader(string cmd)
		{
			this.CheckConnection();	
			System.Data.SqlClient.SqlDataReader reader = null;
			try
			{
			 	System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmd, this.conn);
		    
 
				reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

				return reader;
			}
			catch (System.Exception e)
			{
				throw new System.Exception("error", e);
			}
		}

		/// <summary>
		/// 执行SQL
		/// </summary>
		public int updateSql(string cmd)
		{
			this.CheckConnection();
			try
			{
			 	System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmd, this.conn);
				int rows = System.Convert.ToInt32(command.ExecuteNonQuery().ToString());
				return rows;
			}
			
			catch (System.Exception e)
			{
				throw new System.Exception("error", e);
			}
			
		}
		public void execSql(string cmd)
		{
			this.CheckConnection();
			try
			{
				System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmd, this.conn);
				command.ExecuteNonQuery();
			}

	 
			catch (System.Data.SqlClient.SqlException e)
			{
				throw new Exception("error", e);
			}

			this.Dispose();
		}
 
		 

		/// <summary>
		/// 连接数据库
		/// </summary>
		private void CheckConnection()
		{
			try
			{
				if (this.conn.State != System.Data.ConnectionState.Open)
				{
					this.conn.Open();
				}
			}
			catch (System.Data.SqlClient.SqlException e)
			{
				throw new System.Exception("Failed to Open connection.", e);
			}
		}

		 

		public static string ConnectionString()
		{
			if (m_ConnectionString == null) 
			{	
				m_ConnectionString =  System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
				if (m_ConnectionString == null) 
					throw new Exception("Connect string value not set in Web.config");
				 
			}
			return m_ConnectionString;
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		public  void Dispose()
		{
			 
			
			try
			{
				if (this.conn.State == System.Data.ConnectionState.Open)
				{
					this.conn.Close();
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception("error", e);
			}
		}
 

		 

		/// <summary>
		/// 执行存储过程
		/// </summary>
		public int execprocedure(DateTime dateinit)
		{
			 
			this.CheckConnection();
			try
			 {
				System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("weeks", this.conn);
				command.CommandType = System.Data.CommandType.StoredProcedure;
				command.Parameters.Add("@dateinit", dateinit);
				System.Data.SqlClient.SqlParameter ret = command.Parameters.Add("@ret", System.Data.SqlDbType.Int);
				ret.Direction = System.Data.ParameterDirection.ReturnValue;
				command.ExecuteNonQuery();
				return (int)ret.Value;
			   
			 }
			catch (System.Exception e)
			{
				throw new System.Exception("error", e);
			}

	 
		}
		/// <summary>
		/// 返回第一行第一列值
		/// </summary>
		public int execExecuteScalar(string cmd)
		{
			this.CheckConnection();
			try 
			{ 
				System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmd, this.conn);
				return System.Convert.ToInt32(command.ExecuteScalar());
			}
			catch(System.Data.SqlClient.SqlException e)
			{
				throw new System.Exception("error",e);
			}
		}
		/// <summary>
		/// 判断职权
		/// </summary>
		/// <param name="name">登陆名</param>
		/// <param name="src">判断页面地址</param>
		public static bool pass(string name,string src)
		{
			string RoleStr;
			bool isTrue=false;
			System.Data.SqlClient.SqlConnection myConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"]);
			myConn.Open();
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("select Role from SystemUser where UserName=@UserName",myConn);
			myCommand.Parameters.Add("@UserName", System.Data.SqlDbType.NVarChar).Value = name == null ? string.Empty : name;
			System.Data.SqlClient.SqlDataReader sdr = myCommand.ExecuteReader();
			sdr.Read();
			RoleStr =sdr["Role"].ToString();
			foreach(string role in RoleStr.Split('#'))
				if(role==src)
					isTrue = true;
			sdr.Close();
			myConn.Close();
			return isTrue;

		}
		/// <summary>
		/// 过滤一般输入文本框内的html代码
		/// </summary>
		public static string inputText(string username) 
		{ 
			System.Text.StringBuilder tRet = new System.Text.StringBuilder(); 
			if ((username != null) && (username != string.Empty)) 
			{ 
				string tValue = username.Trim(); 
				
				for (int i = 0; i < tValue.Length; ++i) { 
					switch (tValue[i]) { 
						case '"': 
							tRet.Append("&quot"); 
							break; 
						case '<': 
							tRet.Append("&lt"); 
							break; 
						case '>': 
							tRet.Append("&gt"); 
							break; 
						default: 
							tRet.Append(tValue[i]); 
							break; 
					} 
				} 
				tRet.Replace("'",""); 
			} 
			return tRet.ToString(); 
		} 
		/// <summary>
		/// 密码加密
		/// </summary>
		public static string Encrypt(string password)
		{
			
			string PasswordEncrypt = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "MD5");
			return PasswordEncrypt;
		}

		/// <summary>
		/// 生成js文件
		/// </summary>
		public static void JsFile(int width,int height,string path,string url,int format,int stype,string id)
		{
			System.Web.HttpServerUtility server=System.Web.HttpContext.Current.Server; 
			ADOHelper ado=new ADOHelper();
			string AdvPath=System.Configuration.ConfigurationSettings.AppSettings["AdvImagePath"];
			string PageId=id+".aspx";
			string GgDir=System.IO.Path.GetFullPath(server.MapPath("../count/gg/"));
			if(!GgDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				GgDir+=System.IO.Path.DirectorySeparatorChar;
			string FilePath=System.IO.Path.GetFullPath(server.MapPath("../count/gg/"+PageId));
			if(FilePath.Length<=GgDir.Length || String.Compare(FilePath,0,GgDir,0,GgDir.Length,true)!=0)
				throw new ArgumentException("Invalid advertisement id.","id");
			System.IO.StreamWriter sw=System.IO.File.CreateText(FilePath);
			int bh=0;
			if(stype==2)
				bh=13;
			else
			{
				switch(format)
				{	
					case 1:
						bh=7;
						break;
					case 2:
						bh=5;
						break;
				}
			}
			System.Data.SqlClient.SqlDataReader sdr=ado.getReader("select Template from Template where bh='" + bh + "'");
			if(sdr.Read())
			{
				string s=server.HtmlDecode(sdr["Template"].ToString());
				sdr.Close();

				s=s.Replace("#width#",width.ToString());
				s=s.Replace("#height#",height.ToString());
				s=s.Replace("#picurl#",path);
				s=s.Replace("#url#",url);
				s=s.Replace("#AdvImagePath#",System.Configuration.ConfigurationSettings.AppSettings["AdvImagePath"]);
				s=s.Replace("#CountFilePath#",System.Configuration.ConfigurationSettings.AppSettings["CountFilePath"]);
				s=s.Replace("#AdvDetailedId#",id);	

				sw.WriteLine(s);
				sw.Close();
				 ado.execSql("update AdvDetailed set AcceptAppearance='1',IsMake='1' where id='" + (id == null ? string.Empty : id.Replace("'", "''")) + "'");
			}
			else
				sdr.Close();
		}
		/// <summary>
		/// 操作提示
		/// </summary>
		public static void alertmsg(string Msgalter,string url)
		{
			System.Web.HttpResponse response=System.Web.HttpContext.Current.Response;
			string script = "<script language=javascript>alert ('"; 
			 script += Msgalter + "');document.location='" + url + "';<"; 
			 script += "/script>"; 
			  
			 response.Write(script); 
			response.End();

		  
		}
		
	}
}
