<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="_t_begin.ascx.cs" Inherits="DemoFMSWeb_csh._t_begin" %>
<% if (HttpContext.Current.Request.Cookies["Account"] != null && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies["Account"].Value)) { %>
   			<!-- menu code -->
   			<table id="menu" width="100%" border="0" cellspacing="2" cellpadding="2">
   <tr><td class="menuheading">Research<% _t_head1.nbsp(1); %>
   <tr><td class="menuitem"><a href="TickerList.aspx">research a company</a><% _t_head1.nbsp(2); %>
   <tr><td class="menuitem"><a href="OfflinePortfolio.aspx">offline research with Excel</a><% _t_head1.nbsp(3); %>
   <tr><td class="menuheading">Your Account<% _t_head1.nbsp(4); %>
   <tr><td class="menuitem"><a href="AccountSummary.aspx">view your balance</a><% _t_head1.nbsp(5); %>
   <tr><td class="menuitem"><a href="portfolio.aspx">view your portfolio</a><% _t_head1.nbsp(6); %>
   <tr><td class="menuitem"><a href="ChartPortfolio.aspx">chart your portfolio</a><% _t_head1.nbsp(7); %>
   <tr><td class="menuitem"><a href="buystock.aspx">buy a stock</a><% _t_head1.nbsp(8); %>
   <tr><td class="menuitem"><a href="sellstock.aspx">sell a stock</a><% _t_head1.nbsp(9); %>
   <tr><td class="menuheading">Go Shopping<% _t_head1.nbsp(11); %>
   <tr><td class="menuitem"><a href="browse.aspx">browse products</a><% _t_head1.nbsp(12); %>
   <tr><td class="menuitem"><a href="cart.aspx">view shopping cart</a><% _t_head1.nbsp(13); %>
   <tr><td class="menuitem"><a href="checkout.aspx">check out</a><% _t_head1.nbsp(14); %>
   <tr><td class="menuheading">Debug Info<% _t_head1.nbsp(17); %>
   <tr><td class="menuitem"><a href="_version.aspx">Version Number</a><% _t_head1.nbsp(18); %>
   <tr><td class="menuitem"><a href="_RunSQL.aspx">Run SQL</a><% _t_head1.nbsp(20); %>
   			</table>

   <%
   } %>
