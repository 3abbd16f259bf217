<%@ Page language="c#" Inherits="WebApplication2.NewsManage" AutoEventWireup="false" ValidateRequest="false" %>
<html>
<head><meta charset="utf-8"><title>新闻管理</title></head>
<body>
<form runat="server">
<h3>新闻管理</h3>
<asp:Panel id="pl1" runat="server">
类型 <asp:DropDownList id="DropDownList1" runat="server">
  <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">系统公告</asp:ListItem><asp:ListItem Value="=2">网站主新闻</asp:ListItem>
  <asp:ListItem Value="=3">广告主新闻</asp:ListItem><asp:ListItem Value="=4">帮助信息</asp:ListItem><asp:ListItem Value="=5">定向信息</asp:ListItem>
</asp:DropDownList>
状态 <asp:DropDownList id="DropDownList2" runat="server">
  <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">显示</asp:ListItem><asp:ListItem Value="=2">隐藏</asp:ListItem>
</asp:DropDownList>
发布者 <asp:DropDownList id="DropDownList3" runat="server">
  <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">网站主</asp:ListItem><asp:ListItem Value="=2">广告主</asp:ListItem><asp:ListItem Value="=3">管理员</asp:ListItem>
</asp:DropDownList><br>
日期 从 <asp:DropDownList id="dpyear1" runat="server" />年<asp:DropDownList id="dpmonth1" runat="server" />月<asp:DropDownList id="dpday1" runat="server" />日
到 <asp:DropDownList id="dpyear2" runat="server" />年<asp:DropDownList id="dpmonth2" runat="server" />月<asp:DropDownList id="dpday2" runat="server" />日
<asp:Button id="Button1" runat="server" Text="查询" />
</asp:Panel>
<asp:Panel id="pl2" runat="server">
<asp:Label id="Label3" runat="server" Text="没有找到符合条件的记录！" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="Title" HeaderText="标题" />
    <asp:BoundColumn DataField="NewsType" HeaderText="类型" />
    <asp:BoundColumn DataField="Appearance" HeaderText="状态" />
    <asp:BoundColumn DataField="ToUserName" HeaderText="接收者" />
    <asp:BoundColumn DataField="AddTima" HeaderText="日期" DataFormatString="{0:d}" />
    <asp:TemplateColumn HeaderText="操作">
      <ItemTemplate>
        <asp:Button id="editBtn" runat="server" CommandName="edit" Text="修改" />
        <asp:ImageButton id="ImageButton1" runat="server" CommandName="delete" ImageUrl="../images/delete.gif" AlternateText="删除" />
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页 共<asp:Label id="Label4" runat="server" />条
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton>
转到第<asp:DropDownList id="DropDownList4" runat="server" AutoPostBack="true" />页</p>
</asp:Panel>
<asp:Panel id="Panel1" runat="server">
<table>
  <tr><td>标题</td><td><asp:TextBox id="Txtnewtitle" runat="server" Columns="60" /></td></tr>
  <tr><td>状态</td><td><asp:RadioButtonList id="rdnewstate" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="1">显示</asp:ListItem><asp:ListItem Value="2">隐藏</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>类型</td><td><asp:RadioButtonList id="rdnewtype" runat="server" RepeatDirection="Horizontal" AutoPostBack="true">
    <asp:ListItem Value="1">系统公告</asp:ListItem><asp:ListItem Value="2">网站主新闻</asp:ListItem><asp:ListItem Value="3">广告主新闻</asp:ListItem>
    <asp:ListItem Value="4">帮助信息</asp:ListItem><asp:ListItem Value="5">定向信息</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>内容</td><td><textarea id="editor" rows="12" cols="60"></textarea><input id="content" type="hidden" runat="server"></td></tr>
</table>
<asp:Panel id="pl" runat="server">接收者账号 <asp:TextBox id="Txtreceive" runat="server" />
  接收者类型 <asp:DropDownList id="Dropdownlist5" runat="server"><asp:ListItem Value="1">网站主</asp:ListItem><asp:ListItem Value="2">广告主</asp:ListItem></asp:DropDownList>
</asp:Panel>
<asp:Button id="btnmodif" runat="server" Text="保存" />
<asp:ImageButton id="ImgButton3" runat="server" ImageUrl="../images/cancel.gif" AlternateText="取消" />
<script>
  // The text area edits the hidden field "content", which the page reads on saving.
  var content = document.getElementById('content'), editor = document.getElementById('editor');
  editor.value = content.value;
  document.forms[0].onsubmit = function () { content.value = editor.value; };
</script>
</asp:Panel>
</form>
</body>
</html>
