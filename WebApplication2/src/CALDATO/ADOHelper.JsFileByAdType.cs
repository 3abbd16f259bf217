/*
 * Builds an ad page under count/gg from a database template: stype and format choose the template,
 * its placeholders get the size, image, link, configured paths and id, then the file is written
 * and the ad row flagged.
 */
namespace CALDATO
{
	using System;
	/// <summary>
	/// ADOHelper 的摘要说明。
	/// </summary>
	public partial class ADOHelper
	{

		/// <summary>
		/// 生成js文件
		/// </summary>
		public static void JsFile(int width,int height,string path,string url,int format,int stype,string id)
		{
			System.Web.HttpServerUtility server=System.Web.HttpContext.Current.Server; 
			ADOHelper ado=new ADOHelper();
			string PageId=id+".aspx";
			// The trailing separator keeps the prefix check below to whole folder names, so a
			// sibling such as "gg2" fails it.
			string GgDir=System.IO.Path.GetFullPath(server.MapPath("../count/gg/"));
			if(!GgDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				GgDir+=System.IO.Path.DirectorySeparatorChar;
			string FilePath=System.IO.Path.GetFullPath(server.MapPath("../count/gg/"+PageId));
			// Throws unless the resolved file lies strictly inside gg, compared
			// case-insensitively; an id like "../x" fails.
			if(FilePath.Length<=GgDir.Length || String.Compare(FilePath,0,GgDir,0,GgDir.Length,true)!=0)
				throw new ArgumentException("Invalid advertisement id.","id");
			int bh=0;
			if(stype==2)
				bh=13;
			else
			{
				// Any other format leaves bh at 0.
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
			// Without a template row, nothing is written or updated.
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

				// Overwrites any existing page for this id.
				System.IO.StreamWriter sw=System.IO.File.CreateText(FilePath);
				sw.WriteLine(s);
				sw.Close();
				 ado.execSql("update AdvDetailed set AcceptAppearance='1',IsMake='1' where id='" + (id == null ? string.Empty : id.Replace("'", "''")) + "'");
			}
			else
				sdr.Close();
		}
	}
}
