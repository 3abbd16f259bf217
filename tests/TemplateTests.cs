/*
 * Adds, lists, edits, pages and deletes script templates through JsTemplate and its add and edit
 * pages, checking the Template table after each post. Unlike news contents, template bodies are
 * stored as typed, script tags included.
 */
using System;
using Xunit;

public class TemplateTests
{
    /// <summary>
    /// The placeholders that ad files are built from, inside a script tag.
    /// </summary>
    const string Script = "<script>document.write('<img src=#picurl# width=#width# height=#height#>');</script>";

    static int Number() => new Random().Next(100000, 999999);

    [Fact]
    public void TemplateWithScriptIsAddedListedAndEdited()
    {
        string title = Db.Unique("tpl");
        int bh = Number();
        // ImageButton3 on the list leads to the add page.
        var b = Browser.LoggedIn().Get("JsTemplate.aspx").Post("ImageButton3");
        Assert.EndsWith("/Admin/AddTemplate.aspx", b.Url);
        // On the add page TextBox1 is the number, TextBox2 the title, TextBox3 the body and
        // TextBox4 the remark. On the edit page the body is TextBox1, the title TextBox4 and the
        // number TextBox3.
        b.Post("Button1", "TextBox1", bh.ToString(), "TextBox2", title, "TextBox3", Script, "TextBox4", "备注");
        Assert.Contains("添加完成", b.Html);
        Assert.Equal(Script, Db.Scalar("select Template from Template where Title=@p0 and bh=@p1", title, bh));

        b.Get("JsTemplate.aspx").Post(b.InRow(title, "editBtn"));
        Assert.Contains("ModifJsTemplate.aspx?id=", b.Url);
        // The body comes back unencoded in the edit box.
        Assert.Equal(Script, b.Value("TextBox1"));
        b.Post("Button1", "TextBox4", title + "改", "TextBox1", Script + "<!-- v2 -->");
        Assert.Contains("修改完成", b.Html);
        Assert.Equal(Script + "<!-- v2 -->", Db.Scalar("select Template from Template where Title=@p0", title + "改"));
    }

    [Fact]
    public void TemplateNumbersMustBeDigits()
    {
        string title = Db.Unique("tpl");
        // A number containing a letter is refused and nothing is saved.
        var b = Browser.LoggedIn().Get("AddTemplate.aspx").Post("Button1", "TextBox1", "12a", "TextBox2", title, "TextBox3", "x");
        Assert.Contains("编号应为数值", b.Html);
        Assert.Equal(0, Db.Scalar("select count(*) from Template where Title=@p0", title));

        int id = Db.Insert("Template", "bh", 1, "Title", title, "Template", "x", "AddTime", DateTime.Now.Date);
        b.Get("ModifJsTemplate.aspx?id=" + id).Post("Button1", "TextBox3", "7b");
        Assert.Contains("编号应为数值", b.Html);
        // The edit page refuses "7b" too, and bh stays at 1.
        Assert.Equal(1, Db.Scalar("select bh from Template where id=@p0", id));
    }

    [Fact]
    public void TemplatesArePagedAndDeleted()
    {
        for (int i = 0; i < 21; i++) Db.Insert("Template", "bh", Number(), "Title", Db.Unique("page"), "Template", "x");
        string title = Db.Unique("tpl");
        Db.Insert("Template", "bh", Number(), "Title", title, "Template", "x");
        var b = Browser.LoggedIn().Get("JsTemplate.aspx");
        Assert.Contains("第<span id=\"Label1\">2</span>页", b.Post("LinkButton3").Html);
        // LinkButton1 leaves page two, and the new template's row is then deleted from the page it
        // shows.
        b.Post("LinkButton1").Post(b.InRow(title, "ImageButton2"));
        Assert.Equal(0, Db.Scalar("select count(*) from Template where Title=@p0", title));
        Assert.DoesNotContain(title, b.Html);
    }

    [Fact]
    public void ADeleteWithoutASessionGoesToLoginAndKeepsTheTemplate()
    {
        string title = Db.Unique("tpl");
        Db.Insert("Template", "bh", Number(), "Title", title, "Template", "x");
        var b = Browser.LoggedIn().Get("JsTemplate.aspx");
        // Without a session the delete goes to the login page, and the template stays.
        Assert.EndsWith("/Admin/login.aspx", b.WithoutSession().Post(b.InRow(title, "ImageButton2")).Url);
        Assert.Equal(1, Db.Scalar("select count(*) from Template where Title=@p0", title));
    }
}
