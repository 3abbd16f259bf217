using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Tests count and page through the same tables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the running site as a browser does: cookies, Referer, and posting a page's form
/// back with its hidden fields, the control values and the control that was clicked.</summary>
public class Browser
{
    public const string Admin = "http://127.0.0.1:8080/Admin/";
    readonly CookieContainer cookies = new CookieContainer();
    public string Url = Admin;
    public string Html = "";

    public static Browser LoggedIn(string user = "admin", string password = "admin")
    {
        var b = new Browser().Get("login.aspx");
        return b.Post("Button1", "userid", user, "userpwd", password);
    }

    /// <summary>This page in a browser that has no session: cookies gone, as after a time-out.</summary>
    public Browser WithoutSession() => new Browser { Url = Url, Html = Html };

    public Browser Get(string path) => Send("GET", new Uri(new Uri(Url), path), null);

    /// <summary>Posts the form back. <paramref name="control"/> is a button, image button, link
    /// button or post-back control (by id or full name); <paramref name="pairs"/> are id, value, ...</summary>
    public Browser Post(string control, params string[] pairs)
    {
        var form = Fields();
        for (int i = 0; i < pairs.Length; i += 2) form[Name(pairs[i])] = pairs[i + 1];
        string name = Name(control);
        Assert.True(Names(Html).Contains(name), "the page offers no " + control + " to click");
        var input = Regex.Matches(Html, Tag("input")).Cast<Match>().FirstOrDefault(m => Attr(m.Value, "name") == name);
        string type = Attr(input?.Value ?? "", "type");
        if (type == "submit") form[name] = Attr(input.Value, "value");
        else if (type == "image") { form[name + ".x"] = "1"; form[name + ".y"] = "1"; }
        else form["__EVENTTARGET"] = name;
        string action = Attr(Regex.Match(Html, Tag("form")).Value, "action");
        var body = string.Join("&", form.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
        return Send("POST", new Uri(new Uri(Url), action), body);
    }

    /// <summary>The full name of the control with this id in the grid row that shows <paramref name="text"/>.</summary>
    public string InRow(string text, string id)
    {
        var row = Regex.Match(Html, "<tr\\b(?:(?!<tr\\b).)*?" + Regex.Escape(text) + ".*?</tr>", RegexOptions.Singleline);
        Assert.True(row.Success, "no row shows " + text);
        return Names(row.Value).First(n => n == id || n.EndsWith("$" + id));
    }

    /// <summary>The post-back target of the link showing <paramref name="text"/> (grid sort headers).</summary>
    public string Link(string text) =>
        Regex.Match(Html, "__doPostBack\\('([^']*)','[^']*'\\)\"[^>]*>" + Regex.Escape(text) + "<").Groups[1].Value;

    public string Value(string id)
    {
        string name = Name(id);
        return Fields().TryGetValue(name, out var v) ? v : null;
    }

    Browser Send(string method, Uri uri, string body)
    {
        var request = (HttpWebRequest)WebRequest.Create(uri);
        request.Method = method;
        request.CookieContainer = cookies;
        request.Referer = Url;
        if (body != null)
        {
            request.ContentType = "application/x-www-form-urlencoded";
            using (var s = request.GetRequestStream()) { var b = Encoding.UTF8.GetBytes(body); s.Write(b, 0, b.Length); }
        }
        HttpWebResponse response;
        try { response = (HttpWebResponse)request.GetResponse(); }
        catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
        using (response)
        using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            Html = reader.ReadToEnd().Replace("&#39;", "'");
            Url = response.ResponseUri.ToString();
        }
        if ((int)response.StatusCode >= 400)
            throw new Exception(uri + " answered " + (int)response.StatusCode + ": " + Regex.Replace(Regex.Replace(Html, "<style.*?</style>|<[^>]+>", " ", RegexOptions.Singleline), "\\s+", " ").Trim());
        return this;
    }

    Dictionary<string, string> Fields()
    {
        var form = new Dictionary<string, string> { ["__EVENTTARGET"] = "", ["__EVENTARGUMENT"] = "" };
        foreach (Match m in Regex.Matches(Html, Tag("input")))
        {
            string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
            if (name == null || type == "submit" || type == "image" || type == "button") continue;
            if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
            form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, Tag("select") + "(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(m.Groups[1].Value, Tag("option")).Cast<Match>().ToList();
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null) form[Attr(m.Value, "name")] = Attr(chosen.Value, "value");
        }
        foreach (Match m in Regex.Matches(Html, Tag("textarea") + "(.*?)</textarea>", RegexOptions.Singleline))
            if (Attr(m.Value, "name") != null)
                form[Attr(m.Value, "name")] = WebUtility.HtmlDecode(m.Groups[1].Value.TrimStart('\r', '\n'));
        return form;
    }

    string Name(string id)
    {
        var all = Names(Html).ToList();
        return all.FirstOrDefault(n => n == id) ?? all.FirstOrDefault(n => n.EndsWith("$" + id)) ?? id;
    }

    static IEnumerable<string> Names(string html) =>
        Regex.Matches(html, "\\bname=\"([^\"]+)\"|__doPostBack\\('([^']+)'").Cast<Match>()
            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);

    /// <summary>An element's start tag; quoted attribute values may hold '>'.</summary>
    static string Tag(string element) => "<" + element + "\\b(?:[^>\"]|\"[^\"]*\")*>";

    static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }
}
