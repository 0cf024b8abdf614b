<%@ Control Language="C#" Inherits="ASP.t_begin_ascx" ClassName="t_begin_loaded" %>
