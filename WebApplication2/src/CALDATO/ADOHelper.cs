/*
 * Wraps SQL Server access for the web app around one SqlConnection per instance, plus static
 * helpers that open their own connections. Instance methods call CheckConnection to open conn on
 * demand; some close it afterwards through Dispose or conn.Close, getReader hands closing to the
 * reader, and updateSql, execprocedure and execExecuteScalar leave it open. The connection string
 * is read once from appSettings and cached in a static field. Several helpers need a live
 * HttpContext to write to the response, map paths or end the request. JsFile combines these by
 * filling a stored template, writing it to disk and flagging the record.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
namespace CALDATO
{
    public partial class ADOHelper
    {
        /// <summary>
        /// Shared by every instance method and also used directly by JsFile; whether it is closed
        /// after a call depends on the method.
        /// </summary>
        public SqlConnection conn;
        //引用读web.config的connectingstring  
        private static string m_ConnectionString;

        public ADOHelper()
        {
            // Writes the notice to the current response before anything else, so constructing an
            // ADOHelper needs an active HTTP request; with HttpContext.Current null this throws
            // NullReferenceException.
            CodeDomain();
            // Created closed; nothing opens it until a method calls CheckConnection.
            conn = new SqlConnection(ConnectionString());
        }
        public DataSet getDataset(string cmd)
        {
            // Writes the notice again, so each getDataset call adds another copy to the response.
            CodeDomain();
            CheckConnection();
            DataSet ds = new DataSet();
            try
            {

                SqlCommand sqlcommand = new SqlCommand(cmd, conn);

                SqlDataAdapter sqladapter = new SqlDataAdapter();
                sqladapter.SelectCommand = sqlcommand;
                // The connection was already open before Fill, so the adapter leaves it open; that
                // is why finally closes it.
                sqladapter.Fill(ds);
            }
            catch (SqlException e)
            {
                // Only SqlException is wrapped; other exceptions pass through unchanged.
                throw new Exception("Error in SQL", e);
            }
            finally
            {
                // Closes conn whether Fill succeeded or threw, so the next call reopens it through
                // CheckConnection.
                Dispose();
            }
            return ds;
        }

        //这个结果要紧跟着处理结果,没有处理完就不关连接  
        public SqlDataReader getReader(string cmd)
        {
            CheckConnection();
            SqlDataReader reader = null;
            try
            {
                SqlCommand objcommand = new SqlCommand(cmd, conn);
                // CloseConnection ties conn to the reader: closing the reader closes conn, so the
                // caller must read and close it promptly.
                reader = objcommand.ExecuteReader(CommandBehavior.CloseConnection);

                return reader;
            }
            catch (Exception e)
            {
                throw new Exception("error", e);
            }
        }
        public int updateSql(string cmd)
        {
            CheckConnection();
            try
            {
                SqlCommand objcommand = new SqlCommand(cmd, conn);
                // Returns the affected-row count; conn stays open afterwards, so the caller closes
                // it with Dispose.
                return objcommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception("error", e);
            }
        }
        public void execSql(string cmd)
        {
            CheckConnection();
            try
            {
                SqlCommand objcommand = new SqlCommand(cmd, conn);
                // The row count is discarded; finally closes conn even when the command fails.
                objcommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw new Exception("error", e);
            }
            finally
            {
                Dispose();
            }
        }
        private void CheckConnection()
        {
            try
            {
                // Any state other than Open leads to an Open call.
                if (conn.State != ConnectionState.Open)
                    conn.Open();
            }
            catch (SqlException e)
            {
                throw new Exception("Failed to Open connection.", e);
            }
        }
        public static string ConnectionString()
        {
            // Only the first call reads appSettings; later calls return the cached string.
            if (m_ConnectionString == null)
            {
                //此处的appSetingKey的值为我们在webconfig里配置时的名称,   
                m_ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
                if (m_ConnectionString == null)
                {
                    // A missing key is not cached, so every call throws until the setting exists.
                    throw new Exception("Connect string value not set in Web.config");
                }
            }
            return m_ConnectionString;
        }
        public void Dispose()
        {
            try
            {
                // Closing only when Open makes repeated Dispose calls harmless.
                if (conn.State == ConnectionState.Open) conn.Close();
            }
            catch (Exception e)
            {
                throw new Exception("error", e);
            }
        }
        //调用存储过程  
        public int execprocedure(DateTime dateinit)
        {
            CheckConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("weeks", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@dateinit", dateinit);
                SqlParameter param = cmd.Parameters.Add("@ret", SqlDbType.Int);
                // The procedure's return value is an int, so the cast after ExecuteNonQuery holds;
                // conn stays open afterwards.
                param.Direction = ParameterDirection.ReturnValue;
                cmd.ExecuteNonQuery();
                return (int)param.Value;
            }
            catch (Exception e)
            {
                throw new Exception("error", e);
            }
        }
        //得到ID和NAME  
        public System.Collections.ArrayList AdvListID()
        {
            System.Collections.ArrayList arrAdvListID = new System.Collections.ArrayList();
            CheckConnection();
            SqlCommand cmd = new SqlCommand("select id,AdvTitle from AdvList", conn);
            try
            {
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each entry is "id&title", e.g. id 7 with AdvTitle "Spring" gives "7&Spring".
                    arrAdvListID.Add(dr["id"].ToString() + "&" + dr["AdvTitle"].ToString());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Closing conn also ends the reader that was reading from it.
                conn.Close();
            }
            return arrAdvListID;
        }
        //把网站ID和NAME 放入ARRALINST    
        public System.Collections.ArrayList GetWebsiteID()
        {
            System.Collections.ArrayList arrWebsiteID = new System.Collections.ArrayList();
            CheckConnection();
            SqlCommand cmd = new SqlCommand("select id,WebsiteName from Website", conn);
            try
            {
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    arrWebsiteID.Add(dr["id"].ToString() + "&" + dr["WebsiteName"].ToString());
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                conn.Close();
            }
            return arrWebsiteID;
        }
        //把广广ID放入ARRALIST  
        public System.Collections.ArrayList GetAdvDetailID(string advlistid)
        {
            System.Collections.ArrayList arrAdvDetailID = new System.Collections.ArrayList();
            CheckConnection();
            SqlDataReader dr = null;
            SqlCommand cmd = new SqlCommand("select id,AdvTitle from AdvDetailed where advlistid=@advlistid", conn);
            // A null advlistid is sent as an empty string, so the parameter always carries a
            // value.
            cmd.Parameters.AddWithValue("@advlistid", advlistid ?? string.Empty);
            try
            {
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    arrAdvDetailID.Add(dr["id"].ToString() + "&" + dr["AdvTitle"].ToString());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The reader is closed before conn, and only if ExecuteReader returned one.
                if (dr != null) dr.Close();
                conn.Close();
            }
            return arrAdvDetailID;
        }
        public void CodeDomain()
        {
            System.Web.HttpResponse Response;
            // Writes straight to the output stream, ahead of whatever the page renders later.
            Response = System.Web.HttpContext.Current.Response;
            Response.Write("系统只限于个人使用，用于商业目的请联系 <a href=http://www.vendor.example> www.vendor.example </a> 购买商业版本，你将得到更好的技术支持.");
        }
        public int execExecuteScalar(string cmd)
        {
            CheckConnection();
            try
            {
                SqlCommand objcommand = new SqlCommand(cmd, conn);
                // ExecuteScalar gives the first column of the first row; no rows yields null,
                // which Convert.ToInt32 turns into 0, while DBNull throws InvalidCastException,
                // which is not wrapped here. conn stays open.
                return Convert.ToInt32(objcommand.ExecuteScalar());
            }
            catch (SqlException e)
            {
                throw new Exception("error", e);
            }
        }
        /// <summary>
        /// 判断用户的角色是不是匹配
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="src">需要匹配的角色</param>
        /// <returns>ture表示成功</returns>
        public static bool pass(string name, string src)
        {
            string role;
            bool isok = false;
            // Uses its own connection, independent of any instance and of the cached string.
            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"]);
            conn.Open();
            SqlCommand command = new SqlCommand("select Role from SystemUser where UserName=@name", conn);
            command.Parameters.AddWithValue("@name", name ?? string.Empty);
            SqlDataReader sd = command.ExecuteReader();
            // An unknown user gets role "", so the loop never runs and the result is false.
            role = sd.Read() ? sd["Role"].ToString() : "";
            //把角色用DE#格式分开  
            for (int J = 0; J < role.Length; )
            {
                // Splits role on '#' and compares each whole segment to src, case-sensitively.
                // Example: role "admin#editor", src "editor": J=0 finds '#' at 5, "admin" fails;
                // J=6 finds none so end=12, "editor" matches; J=13 ends the loop. src "edit" would
                // not match.
                int end = role.IndexOf("#", J);
                if (end < 0) end = role.Length;
                if (role.Substring(J, end - J) == src)//判断用户是否受角色src管理的权限  
                {
                    isok = true;
                }
                // Steps past the '#'; a trailing '#' puts J at Length and stops the loop, so no
                // empty final segment is compared.
                J = end + 1;
            }
            sd.Close();
            conn.Close();
            return isok;
        }
        #region 输入文本框的过滤程序
        /// <summary>
        /// 输入文本框过滤
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static string inputText(string username)
        {
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();

            // 检查空参数
            if (username != null && username != System.String.Empty)
            {
                // Leading and trailing spaces are dropped before encoding.
                string temp = username.Trim();
                for (int i = 0; i < temp.Length; i++)
                {
                    switch (temp[i])
                    {
                        case '\"':
                            // Entities are appended without a semicolon, e.g. '<' becomes "&lt".
                            retVal.Append("&quot");
                            break;
                        case '<':
                            retVal.Append("&lt");
                            break;
                        case '>':
                            retVal.Append("&gt");
                            break;
                        default:
                            retVal.Append(temp[i]);
                            break;
                    }
                    // Runs over the whole builder after every character, so every single quote is
                    // removed. Example: " a'<b " trims to "a'<b" and becomes "a&ltb".
                    retVal.Replace("\'", "");//不允许输入单引号
                }

            }

            // Null or empty input returns "".
            return retVal.ToString();
        }
        #endregion  
        //加密方法  
        public static string Encrypt(string password)
        {
            // Returns the MD5 digest as a hexadecimal string; equal inputs give equal output, so
            // stored values are checked by hashing again.
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "MD5");
        }

        /// <summary>
        /// 生成js文件
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="path">图片路径</param>
        /// <param name="url">图片链接地址</param>
        /// <param name="format">swf/image:对象格式：0为swf，1为image</param>
        /// <param name="bh">模板编码</param>
        /// <param name="id">广告明细id</param>
        /// <param name="CountClass">点击统计url</param>
        /// <param name="CountPV">展示统计url</param>
        public static void JsFile(int width, int height, string path, string url, int format, int bh, string id, string CountClass, string CountPV)
        {
            //生成JS文件
            System.Web.HttpServerUtility Server;
            Server = System.Web.HttpContext.Current.Server;
            // Creating the helper also writes the notice to the response.
            ADOHelper SqlH = new ADOHelper();
            string AdvDetailedId = id + ".aspx";
            string textFile;
            // Maps "../count/gg/{id}.aspx" relative to the current request, e.g. id "15" gives
            // "../count/gg/15.aspx".
            string myjspath = Server.MapPath("../count/gg/" + AdvDetailedId);
            // getReader used CloseConnection, so dr.Close below also closes conn.
            System.Data.SqlClient.SqlDataReader dr = SqlH.getReader("select Template from Template where bh='" + bh + "'");
            if (dr.Read())
            {
                // The template is stored HTML-encoded and decoded before substitution. Each
                // Replace swaps every occurrence; a null argument or missing appSettings key
                // removes the placeholder.
                textFile = Server.HtmlDecode(dr["Template"].ToString());
                dr.Close();
                textFile = textFile.Replace("#width#", width.ToString());
                textFile = textFile.Replace("#height#", height.ToString());
                textFile = textFile.Replace("#picurl#", path);
                textFile = textFile.Replace("#url#", url);
                textFile = textFile.Replace("#AdvImagePath#", System.Configuration.ConfigurationSettings.AppSettings["AdvImagePath"]);
                textFile = textFile.Replace("#CountFilePath#", System.Configuration.ConfigurationSettings.AppSettings["CountFilePath"]);
                textFile = textFile.Replace("#AdvDetailedId#", id);
                textFile = textFile.Replace("#CountClass#", CountClass);
                textFile = textFile.Replace("#CountPV#", CountPV);
                // Writes UTF-8 with a byte-order mark, overwriting any existing file.
                File.WriteAllText(myjspath, textFile, System.Text.Encoding.UTF8);
                //更改AcceptAppearance的状态为已经生成广告
                SqlH.CheckConnection();
                // conn was closed along with the reader, so CheckConnection reopened it. The flags
                // are set only after the file is written; if the write throws they stay unchanged.
                SqlCommand updateCmd = new SqlCommand("update AdvDetailed set AcceptAppearance='1',IsMake='1' where id=@id", SqlH.conn);
                updateCmd.Parameters.AddWithValue("@id", id ?? string.Empty);
                updateCmd.ExecuteNonQuery();
                SqlH.Dispose();
            }
            // With no template row this is the only close, and nothing is written or updated; on
            // the other path the reader is already closed and this has no effect.
            dr.Close();
            // Closes conn if any step left it open.
            if (SqlH.conn.State == ConnectionState.Open)
            {
                SqlH.conn.Close();
            }
        }
        #region 弹出提示框信息 
        /// <summary>
        /// 弹出提示框信息
        /// </summary>
        /// <param name="Msgalter">提示框信息</param>
        /// <param name="url">提示框信息后转向的url</param>
        /// <returns></returns>
        public static void alertmsg(string Msgalter, string url)
        {
            System.Web.HttpResponse Response;
            Response = System.Web.HttpContext.Current.Response;
            // Builds an inline script that shows the message, then navigates to url.
            string outString = "<script language=javascript>alert ('" + Msgalter + "');document.location='" + url + "';<" + "/script>";
            Response.Write(outString);
            // Response.End stops the page, so caller code after alertmsg does not run.
            Response.End();
        }
        #endregion
        #region 发送邮件代码
        /// <summary>
        /// 发送电子邮件
        /// </summary>
        /// <param name="MailBody">主体</param>
        /// <param name="MailTo">目标地址</param>
        /// <param name="MailFrom">源地址</param>
        /// <param name="MailSubject">主题</param>
        /// <param name="MailSmtp">SMTP服务器</param>
        /// <param name="IsMailSmtp">SMTP服务器是否验证用户：1为验证，0为不验证</param>
        /// <param name="sendusername">SMTP服务器登录名</param>
        /// <param name="sendpassword">SMTP服务器登录密码</param>
        /// <returns>发送成功/失败：1为成功，0为失败</returns>
        public int Send_mail(string MailBody, string MailTo, string MailFrom, string MailSubject, string MailSmtp, string IsMailSmtp, string sendusername, string sendpassword)
        {
            // Any exception, including a failed send, returns 0 instead of propagating.
            try
            {
                System.Web.Mail.MailMessage mymail = new System.Web.Mail.MailMessage();
                mymail.To = MailTo;
                mymail.From = MailFrom;
                mymail.Subject = MailSubject;
                mymail.BodyFormat = System.Web.Mail.MailFormat.Text;
                mymail.Body = MailBody;
                // Per the parameter description, "1" turns on SMTP authentication with the given
                // name and password, "0" turns it off.
                mymail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", IsMailSmtp);
                mymail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", sendusername);
                mymail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", sendpassword);
                // SmtpServer is a static property, so this sets the server for every later send in
                // the process.
                System.Web.Mail.SmtpMail.SmtpServer = MailSmtp;
                System.Web.Mail.SmtpMail.Send(mymail);
                return 1;
            }
            catch
            { return 0; }
        }
        #endregion
        #region 根据bh读取模板代码
        /// <summary>
        /// 根据bh读取在template表中的模板，并返回string
        /// </summary>
        /// <param name="bh">bh</param>
        /// <returns>模板</returns>
        public string ReadTemplate(int bh)
        {
            // Opens its own connection and returns the raw template text, not HTML-decoded as
            // JsFile does; no row gives "".
            string sql = "Select * From Template where bh='" + bh + "'";
            string mydatabase = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
            SqlConnection conn = new SqlConnection(mydatabase);
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            if (!sdr.Read())
            {
                sdr.Close(); conn.Close(); return "";
            }
            else
            {
                string template = sdr["Template"].ToString();
                sdr.Close(); conn.Close();
                return template;
            }
        }
        #endregion

        #region 搜索任意表根据条件返回字段值
        /// <summary>
        /// 搜索任意表根据条件返回字段值
        /// </summary>
        /// <param name="TableName">表名称</param>
        /// <param name="Where">条件</param>
        /// <param name="ch">返回字段</param>
        /// <returns></returns>
        public string SearchReadDataBas(string TableName, string Where, string ch)
        {
            // Example: TableName "Website", Where "id=3", ch "WebsiteName" builds "Select
            // WebsiteName From Website  where id=3".
            string sql = "Select " + ch + " From " + TableName + "  where " + Where;
            string mydatabase = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];
            SqlConnection conn = new SqlConnection(mydatabase);
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            if (!sdr.Read())
            {
                // No row returns "0", which cannot be told apart from a stored value of "0".
                sdr.Close(); conn.Close(); return "0";
            }
            else
            {
                // Only the first column of the first row is read; a DBNull value becomes "".
                string value = sdr[0].ToString();
                sdr.Close(); conn.Close();
                return value;
            }
        }
        #endregion
    }
}
