<%@ Control Language="C#" Inherits="ASP.t_end_ascx" ClassName="t_end_loaded" %>
