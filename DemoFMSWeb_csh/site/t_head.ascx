<%@ Control Language="C#" Inherits="ASP.t_head_ascx" ClassName="t_head_loaded" %>
