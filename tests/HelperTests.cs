/*
 * Calls ADOHelper directly inside the test process. It supplies an ASP.NET context whose paths map
 * onto the web root, so the helper reads the same Web.config and writes ad files where the site
 * would. The constructor sets the hosting data and HttpContext.Current, and whatever the helper
 * writes to its response lands in output, which a test reads after flushing. Each test seeds its
 * own rows and checks return values, files and rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using CALDATO;
using Xunit;

/// <summary>ADOHelper's calls that no page makes, called in-process.</summary>
public class HelperTests
{
    /// <summary>A request for /Admin/test.aspx of the site in the web root, as ASP.NET hosting
    /// would make it: paths map onto the web root and settings come from its Web.config.</summary>
    class Request : SimpleWorkerRequest
    {
        public Request(TextWriter output) : base("/", Db.WebRoot, "Admin/test.aspx", "", output) { }
        public override string GetUriPath() => "/Admin/test.aspx";
        public override string GetFilePath() => "/Admin/test.aspx";
        /// <summary>
        /// Strips the leading slash; Path.Combine would otherwise return a rooted path unchanged
        /// instead of placing it under the web root.
        /// </summary>
        public override string MapPath(string path) => Path.Combine(Db.WebRoot, path.TrimStart('/'));
    }

    readonly StringWriter output = new StringWriter();

    public HelperTests()
    {
        // The application's virtual path and physical path, set before the HttpContext below is
        // created.
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        AppDomain.CurrentDomain.SetData(".appPath", Db.WebRoot + "/");
        AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes"); // Mono reads Web.config for hosted apps
        // xUnit creates a new instance for each test, so each test gets a fresh context and an
        // empty output.
        HttpContext.Current = new HttpContext(new Request(output));
    }

    [Fact]
    public void UpdateSqlReturnsTheRowsAffectedAndTheNoticeStays()
    {
        string name = Db.Unique("u");
        Db.Insert("FinanceLogin", "UserName", name, "DataAndTime", DateTime.Now);
        Db.Insert("FinanceLogin", "UserName", name, "DataAndTime", DateTime.Now);
        // Two rows share the name, so updateSql reports 2 affected rows.
        Assert.Equal(2, new ADOHelper().updateSql("update FinanceLogin set Remarks='x' where UserName='" + name + "'"));
        HttpContext.Current.Response.Flush();
        // The notice is written into the response and shows in output only once the response is
        // flushed.
        Assert.Contains("系统只限于个人使用", output.ToString());
    }

    [Fact]
    public void ExecprocedureReturnsWholeWeeksSinceTheDate()
    {
        // 21 days is three whole weeks; 20 days rounds down to two.
        Assert.Equal(3, new ADOHelper().execprocedure(DateTime.Now.AddDays(-21)));
        Assert.Equal(2, new ADOHelper().execprocedure(DateTime.Now.AddDays(-20)));
    }

    [Fact]
    public void IdListsPairIdsWithTitles()
    {
        string title = Db.Unique("ad"), site = Db.Unique("site");
        int ad = Db.Insert("AdvList", "AdvTitle", title);
        int web = Db.Insert("Website", "WebsiteName", site, "WebsiteType", 1, "Star", 1);
        int d1 = Db.Insert("AdvDetailed", "AdvListId", ad, "AdvTitle", "甲"), d2 = Db.Insert("AdvDetailed", "AdvListId", ad, "AdvTitle", "乙");
        // Each entry is "id&title". Contains is used because rows from other tests are listed too.
        Assert.Contains(ad + "&" + title, new ADOHelper().AdvListID().Cast<string>());
        Assert.Contains(web + "&" + site, new ADOHelper().GetWebsiteID().Cast<string>());
        // Only this ad's details come back; they are sorted here so that their order does not
        // matter.
        Assert.Equal(new[] { d1 + "&甲", d2 + "&乙" }, new ADOHelper().GetAdvDetailID(ad.ToString()).Cast<string>().OrderBy(s => s));
    }

    [Fact]
    public void PassMatchesWholeRoleCodes()
    {
        string user = LoginTests.User("3#17");
        // Codes are matched whole, so 7 fails even though it is part of 17, and an unknown user
        // gets false.
        Assert.True(ADOHelper.pass(user, "17"));
        Assert.True(ADOHelper.pass(user, "3"));
        Assert.False(ADOHelper.pass(user, "7"));
        Assert.False(ADOHelper.pass(Db.Unique("nobody"), "0"));
    }

    [Fact]
    public void SendMailReportsWhetherTheServerTookIt()
    {
        string subject = Db.Unique("mail");
        // 1 means the server accepted the message, which then appears as a file in the mailbox
        // folder beside the web root; the second host gives 0.
        Assert.Equal(1, new ADOHelper().Send_mail("正文", "to@example.com", "from@example.com", subject, "127.0.0.1", "0", "", ""));
        string mailbox = Path.Combine(Db.WebRoot, "..", ".run", "mail", "new");
        Assert.Contains(Directory.GetFiles(mailbox), f => File.ReadAllText(f).Contains(subject));
        Assert.Equal(0, new ADOHelper().Send_mail("正文", "to@example.com", "from@example.com", subject, "127.0.0.2", "0", "", ""));
    }

    [Fact]
    public void TemplateAndFieldReadsFallBackWhenNothingMatches()
    {
        // A random seven-digit number stays clear of the fixed numbers 5, 7 and 13 and of the
        // six-digit numbers TemplateTests uses.
        int bh = new Random().Next(1000000, 9999999);
        Db.Insert("Template", "bh", bh, "Template", "<b>#width#</b>");
        Assert.Equal("<b>#width#</b>", new ADOHelper().ReadTemplate(bh));
        // With no matching row, ReadTemplate gives an empty string while SearchReadDataBas falls
        // back to "0".
        Assert.Equal("", new ADOHelper().ReadTemplate(-1));
        Assert.Equal(bh.ToString(), new ADOHelper().SearchReadDataBas("Template", "bh=" + bh, "bh"));
        Assert.Equal("0", new ADOHelper().SearchReadDataBas("Template", "bh=-1", "bh"));
    }

    [Fact]
    public void JsFileWritesTheAdFileWithEveryPlaceholderAndMarksTheDetailMade()
    {
        int bh = new Random().Next(1000000, 9999999);
        Db.Insert("Template", "bh", bh, "Template",
            "#width#|#height#|#picurl#|#url#|#AdvImagePath#|#CountFilePath#|#AdvDetailedId#|#CountClass#|#CountPV#");
        int id = Db.Insert("AdvDetailed", "AcceptAppearance", 3, "IsMake", false);
        ADOHelper.JsFile(468, 60, "a.gif", "http://go/", 1, bh, id.ToString(), "click.aspx", "pv.aspx");
        string expected = string.Join("|", "468", "60", "a.gif", "http://go/", Db.Setting("AdvImagePath"),
            Db.Setting("CountFilePath"), id.ToString(), "click.aspx", "pv.aspx");
        // Any leading byte-order mark is trimmed before comparing; the image and count paths come
        // from Web.config settings.
        Assert.Equal(expected, File.ReadAllText(Path.Combine(Db.WebRoot, "count", "gg", id + ".aspx")).Trim('\uFEFF'));
        // Writing the file marks the detail made and moves it from state 3 to 1.
        Assert.Equal(true, Db.Scalar("select IsMake from AdvDetailed where id=@p0 and AcceptAppearance=1", id));
    }
}
