<%@ Page language="c#" Inherits="WebApplication2.Admin.WebList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>网站列表</title></head>
<body>
<form runat="server">
<h3>网站列表</h3>
<p>类型 <asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">娱乐休闲</asp:ListItem><asp:ListItem Value="=2">地方门户</asp:ListItem><asp:ListItem Value="=3">下载资源</asp:ListItem><asp:ListItem Value="=4">行业资讯</asp:ListItem>
    <asp:ListItem Value="=5">影视宽带</asp:ListItem><asp:ListItem Value="=6">论坛博客</asp:ListItem><asp:ListItem Value="=7">网址导航</asp:ListItem><asp:ListItem Value="=8">聊天交友</asp:ListItem>
    <asp:ListItem Value="=9">壁纸图片</asp:ListItem><asp:ListItem Value="=10">教育培训</asp:ListItem><asp:ListItem Value="=11">医疗保健</asp:ListItem><asp:ListItem Value="=12">衣食住行</asp:ListItem>
    <asp:ListItem Value="=13">军事国防</asp:ListItem><asp:ListItem Value="=14">其他站点</asp:ListItem>
  </asp:DropDownList>
状态 <asp:DropDownList id="DropDownList2" runat="server">
    <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">正常</asp:ListItem><asp:ListItem Value="=2">禁用</asp:ListItem><asp:ListItem Value="=3">待审核</asp:ListItem>
  </asp:DropDownList>
网站主 <asp:TextBox id="TextBox1" runat="server" /> <asp:Button id="Button1" runat="server" Text="查询" /></p>
<asp:Label id="Label3" runat="server" Text="没有找到符合条件的记录！" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="WebsiteName" HeaderText="网站名称" />
    <asp:BoundColumn DataField="url" HeaderText="网址" />
    <asp:BoundColumn DataField="UserName" HeaderText="网站主" />
    <asp:TemplateColumn HeaderText="类型"><ItemTemplate><%# WebType(Convert.ToInt32(DataBinder.Eval(Container.DataItem, "WebsiteType"))) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="星级"><ItemTemplate><%# Stars(Convert.ToInt32(DataBinder.Eval(Container.DataItem, "Star"))) %></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="Appearance" HeaderText="状态" />
    <asp:TemplateColumn HeaderText="操作">
      <ItemTemplate>
        <asp:Button id="editBtn" runat="server" CommandName="edit" Text="修改" />
        <asp:ImageButton id="ImageButton2" runat="server" CommandName="delete" ImageUrl="../images/delete.gif" AlternateText="删除" />
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton></p>
</form>
</body>
</html>
