/*
 * Exercises the login page and the session and role checks the admin pages make, using throwaway
 * users inserted straight into SystemUser. Passwords are stored the way Md5 produces them, so a
 * user made by User can log in through the form with "pw".
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class LoginTests
{
    /// <summary>A password as the site stores it: MD5, upper-case hex.</summary>
    public static string Md5(string password) =>
        string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("X2")));

    /// <summary>A system user of the test's own with these role codes; password "pw".</summary>
    public static string User(string role)
    {
        string name = Db.Unique("u");
        // Role holds codes separated by #; each page admits a user whose codes include its own.
        Db.Insert("SystemUser", "UserName", name, "PassWord", Md5("pw"), "Role", role);
        return name;
    }

    [Fact]
    public void NoAuthorPageIsServed()
    {
        Assert.Contains("没有访问此页面的权限", new Browser().Get("NoAuthor.aspx").Html);
    }

    [Fact]
    public void RightPasswordOpensTheFrameAndIsLogged()
    {
        string name = User("0");
        var b = Browser.LoggedIn(name, "pw");
        Assert.EndsWith("/Admin/main.aspx", b.Url);
        Assert.Contains("left.aspx", b.Html);
        Assert.Contains(">" + name + "<", b.Get("left.aspx").Html);
        // A successful login is logged with Affairs 3, and Register takes the login time.
        Assert.Equal(3, Db.Scalar("select Affairs from FinanceLogin where UserName=@p0 and Remarks=@p1", name, "登录成功!"));
        Assert.True((DateTime)Db.Scalar("select Register from SystemUser where UserName=@p0", name) > DateTime.Now.AddMinutes(-5));
    }

    [Fact]
    public void WrongPasswordIsRefusedAndLogged()
    {
        string name = User("0");
        var b = Browser.LoggedIn(name, "wrong");
        Assert.EndsWith("/Admin/login.aspx", b.Url);
        Assert.Contains("用户名或密码有误", b.Html);
        Assert.Equal(1, Db.Scalar("select count(*) from FinanceLogin where UserName=@p0 and Remarks=@p1", name, "登录失败!"));
        // A failed login leaves Register null.
        Assert.Equal(DBNull.Value, Db.Scalar("select Register from SystemUser where UserName=@p0", name));
    }

    [Fact]
    public void ClearEmptiesBothBoxes()
    {
        // Button2 clears the boxes instead of logging in, so no login is needed here.
        var b = new Browser().Get("login.aspx").Post("Button2", "userid", "someone");
        Assert.Equal("", b.Value("userid"));
    }

    [Fact]
    public void PagesNeedASession()
    {
        Assert.EndsWith("/Admin/login.aspx", new Browser().Get("main.aspx").Url);
        Assert.EndsWith("/Admin/login.aspx", new Browser().Get("JsTemplate.aspx").Url);
    }

    [Fact]
    public void EachPageChecksItsOwnRoleCode()
    {
        // A user with 3#17 reaches JsTemplate, but SystemLog sends it to NoAuthor.
        var b = Browser.LoggedIn(User("3#17"), "pw");
        Assert.EndsWith("/Admin/JsTemplate.aspx", b.Get("JsTemplate.aspx").Url);
        Assert.EndsWith("/Admin/NoAuthor.aspx", b.Get("SystemLog.aspx").Url);
    }
}
