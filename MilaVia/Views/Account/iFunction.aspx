<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="iFunction.aspx.cs" Inherits="MilaVia.Views.Account.iFunction" %>
<%@ Register Assembly="MilaVia.Stubs" Namespace="WebGridView" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>功能权限</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr>
<td valign="top">
    <h3>角色</h3>
    <cc1:WebGridView ID="CustomersGridView" runat="server" AutoGenerateColumns="False" DataKeyNames="RoleId" AllowPaging="True" PageSize="5"
        OnSelectedIndexChanged="CustomersGridView_SelectedIndexChanged" OnDataBound="CustomersGridView_DataBound">
        <Columns>
            <asp:CommandField ShowSelectButton="True" SelectText="选择" />
            <asp:BoundField DataField="RoleName" HeaderText="角色" />
        </Columns>
        <PagerTemplate>
            <asp:LinkButton ID="linkBtnFirst" runat="server" CommandName="Page" CommandArgument="First" Text="首页" />
            <asp:LinkButton ID="linkBtnPrev" runat="server" CommandName="Page" CommandArgument="Prev" Text="上一页" />
            <asp:LinkButton ID="linkBtnNext" runat="server" CommandName="Page" CommandArgument="Next" Text="下一页" />
            <asp:LinkButton ID="linkBtnLast" runat="server" CommandName="Page" CommandArgument="Last" Text="尾页" />
            <asp:DropDownList ID="PageDropDownList" runat="server" AutoPostBack="True" OnSelectedIndexChanged="PageDropDownList_SelectedIndexChanged" />
            <asp:Label ID="CurrentPageLabel" runat="server" />
        </PagerTemplate>
    </cc1:WebGridView>
    <h3>用户</h3>
    <cc1:WebGridView ID="UserGrid" runat="server" AutoGenerateColumns="False" DataKeyNames="UserId" AllowPaging="True" PageSize="5"
        OnSelectedIndexChanged="UserGrid_SelectedIndexChanged" OnDataBound="CustomersGridView_DataBound">
        <Columns>
            <asp:CommandField ShowSelectButton="True" SelectText="选择" />
            <asp:TemplateField HeaderText="属于角色">
                <ItemTemplate><asp:CheckBox ID="btnGrid_CheckBox_forUser" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="UserName" HeaderText="用户" />
        </Columns>
        <PagerTemplate>
            <asp:LinkButton ID="linkBtnFirst" runat="server" CommandName="Page" CommandArgument="First" Text="首页" />
            <asp:LinkButton ID="linkBtnPrev" runat="server" CommandName="Page" CommandArgument="Prev" Text="上一页" />
            <asp:LinkButton ID="linkBtnNext" runat="server" CommandName="Page" CommandArgument="Next" Text="下一页" />
            <asp:LinkButton ID="linkBtnLast" runat="server" CommandName="Page" CommandArgument="Last" Text="尾页" />
            <asp:DropDownList ID="PageDropDownList" runat="server" AutoPostBack="True" OnSelectedIndexChanged="PageDropDownList_SelectedIndexChanged1" />
            <asp:Label ID="CurrentPageLabel" runat="server" />
        </PagerTemplate>
    </cc1:WebGridView>
    <asp:Button ID="btnUserGrid_Update" runat="server" Text="保存用户角色" />
    <h3>站点</h3>
    <asp:TreeView ID="TreeView2" runat="server" />
</td>
<td valign="top">
    <h3>功能</h3>
    <asp:ImageButton ID="btnTreecollapse" runat="server" AlternateText="折叠" />
    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="展开" />
    <asp:TreeView ID="TreeView1" runat="server" ShowCheckBoxes="All" />
    <asp:Button ID="btnTreeUpdate" runat="server" Text="保存功能权限" OnClick="btnTreeUpdate_Click" />
    <asp:Panel ID="panelFunctionDetail" runat="server">
        <p>编号: <asp:TextBox ID="txtFunctionID" runat="server" /></p>
        <p>名称: <asp:TextBox ID="txtFunctionName" runat="server" /></p>
        <p>页面: <asp:TextBox ID="txtFunctionPage" runat="server" /></p>
        <p>系统: <asp:TextBox ID="txtFunctionSystem" runat="server" /></p>
        <p>上级: <asp:TextBox ID="txtFunctionFID" runat="server" /></p>
        <p>顺序: <asp:TextBox ID="txtFunctionsequence" runat="server" /></p>
        <p>地址: <asp:TextBox ID="txtFunctionURL" runat="server" /></p>
        <p>说明: <asp:TextBox ID="txtFunctionTreeDescription" runat="server" /></p>
        <asp:Button ID="btnFunctionTree_Clear" runat="server" Text="清空" />
        <asp:Button ID="btnFunctionTree_Add" runat="server" Text="添加" />
        <asp:Button ID="btnFunctionTree_Update" runat="server" Text="修改" />
        <asp:Button ID="btnFunctionTree_Delete" runat="server" Text="删除" />
    </asp:Panel>
</td>
</tr>
</table>
</form>
</body>
</html>
