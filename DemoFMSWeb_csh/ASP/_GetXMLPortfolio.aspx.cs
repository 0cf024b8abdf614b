/*
 * Returns an account's positions as XML when the email and password in the request pass the
 * account check, and writes nothing otherwise. The request values go into inherited fields.
 * VerifyLogin fills FullName and AccountID by reference, and AccountID then selects the recordset
 * handed to the base WriteXML_Recordset. Unlike the logout page, the constructor also reads the
 * page's string resource once into a static field, which FrameworkInitialize binds before the
 * render delegate is installed.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.ComponentModel.DataAnnotations;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class _getxmlportfolio_aspx : DemoFMSWeb_csh.__GetXMLPortfolio, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the string resource read on first construction; every instance of this page shares
        /// it.
        /// </summary>
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public _getxmlportfolio_aspx() {
            AppRelativeVirtualPath = "~/_GetXMLPortfolio.aspx";
            if ((ASP._getxmlportfolio_aspx.@__initialized == false)) {
                // Read inside the one-time block, so the resource is loaded once per type and not
                // once per request.
                ASP._getxmlportfolio_aspx.@__stringResource = this.ReadStringResource();
                System.String[] dependencies;
                dependencies = new string[1];
                dependencies[0] = "~/_GetXMLPortfolio.aspx";
                ASP._getxmlportfolio_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP._getxmlportfolio_aspx.@__initialized = true;
            }
            // Runs for every instance, outside the one-time block.
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return ((System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP._getxmlportfolio_aspx @__ctrl) {
            this.InitializeCulture();
            // Rendering is delegated to __Render__control1, which writes only what
            // WriteXML_Recordset produces.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            this.@__PageInspector_BeginRenderTracing(new object[] {
                        @__w,
                        "/DemoFMSWeb_csh/_GetXMLPortfolio.aspx",
                        281,
                        360,
                        false});
            
            // Buffering keeps the XML in the server until the request ends, so the body is sent
            // only after it is complete.
            System.Web.HttpContext.Current.Response.Buffer = true;
            
            // Request[...] searches the query string, form, cookies and server variables in turn,
            // so these values may come from any of them; a missing key gives null.
            email = System.Web.HttpContext.Current.Request["email"];
            
            password = System.Web.HttpContext.Current.Request["password"];
            
            // FullName and AccountID are passed by reference so the check can set them. AccountID
            // is used only after a successful check.
            bIsValid = objAccount.VerifyLogin(email, password, ref FullName, ref AccountID);
            
            // When the check fails nothing is written, so the caller gets an empty body rather
            // than an error.
            if (bIsValid) {
                
                rs = objAccount.ListPositions(AccountID);
                
                // Hands the position recordset to the base class, which writes it out as XML.
                base.WriteXML_Recordset(rs);
            }
            
            this.@__PageInspector_EndRenderTracing(new object[] {
                        @__w});
        }
        
        private static System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        /// <summary>
        /// Uses Type.GetType with throwOnError false, so a missing tracing assembly gives null and
        /// turns tracing off for this type.
        /// </summary>
        private static System.Reflection.MethodInfo @__PageInspector_LoadHelper(string helperName) {
            System.Type tracingType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((tracingType != null)) {
                return tracingType.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        
        private void @__PageInspector_BeginRenderTracing(object[] parameters) {
            if ((ASP._getxmlportfolio_aspx.@__PageInspector_BeginRenderTracingMethod != null)) {
                ASP._getxmlportfolio_aspx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void @__PageInspector_EndRenderTracing(object[] parameters) {
            if ((ASP._getxmlportfolio_aspx.@__PageInspector_EndRenderTracingMethod != null)) {
                ASP._getxmlportfolio_aspx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Binds the resource read in the constructor, starting at offset 0, so resource-based
            // writes can find the page's literal text.
            this.SetStringResourcePointer(ASP._getxmlportfolio_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP._getxmlportfolio_aspx.@__fileDependencies);
            // Enables validation of request input before the render delegate reads email and
            // password.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 5381;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
