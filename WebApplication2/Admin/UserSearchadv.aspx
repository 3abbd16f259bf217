<%@ Page language="c#" Inherits="temp.UserSearchadv" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告主管理</title></head>
<body>
<form runat="server">
<h3>广告主管理</h3>
<p>用户名 <asp:TextBox id="TextBox2" runat="server" /> 姓名 <asp:TextBox id="TextBox4" runat="server" />
类型 <asp:DropDownList id="dptype" runat="server">
  <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">个人</asp:ListItem><asp:ListItem Value="=2">企业</asp:ListItem>
</asp:DropDownList>
状态 <asp:DropDownList id="dpstate" runat="server">
  <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">正常</asp:ListItem>
  <asp:ListItem Value="=2">禁用</asp:ListItem><asp:ListItem Value="=3">待审核</asp:ListItem>
</asp:DropDownList><br>
注册日期 从 <asp:DropDownList id="dpyear1" runat="server" />年<asp:DropDownList id="dpmonth1" runat="server" />月<asp:DropDownList id="dpday1" runat="server" />日
到 <asp:DropDownList id="dpyear2" runat="server" />年<asp:DropDownList id="dpmonth2" runat="server" />月<asp:DropDownList id="dpday2" runat="server" />日
<asp:Button id="Button2" runat="server" Text="查询" /></p>
<asp:Label id="Label3" runat="server" Text="没有找到符合条件的记录！" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id" AllowSorting="true">
  <Columns>
    <asp:BoundColumn DataField="UserName" HeaderText="用户名" SortExpression="UserName" />
    <asp:BoundColumn DataField="Name" HeaderText="姓名" SortExpression="Name" />
    <asp:BoundColumn DataField="Company" HeaderText="公司" />
    <asp:BoundColumn DataField="Money" HeaderText="余额" SortExpression="Money" />
    <asp:BoundColumn DataField="RegDate" HeaderText="注册日期" SortExpression="RegDate" />
    <asp:TemplateColumn HeaderText="操作">
      <ItemTemplate>
        <asp:Button id="modifBtn" runat="server" CommandName="modif" Text="修改" />
        <asp:ImageButton id="deleteBtn" runat="server" CommandName="delete" ImageUrl="../images/delete.gif" AlternateText="删除" />
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页 共<asp:Label id="Label4" runat="server" />条
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton>
转到第<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="true" />页</p>
</form>
</body>
</html>
