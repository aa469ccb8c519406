<%@ Application Inherits="WebApplication4.MvcApplication" %>
