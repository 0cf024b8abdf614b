/*
 * Returns the history for one ticker as XML, taken from the ticker request value, with no login
 * check. The value passes through an inherited field into objHistory.GetHistory, and the recordset
 * that call returns goes to the base WriteXML_Recordset. Setup follows the same pattern as the
 * other pages: a static dependency list built once and registered in FrameworkInitialize, and a
 * single render delegate with optional reflection-based tracing around it.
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
    public class _getxmltickerhistory_aspx : DemoFMSWeb_csh.__GetXMLTickerHistory, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// True once the dependency list is cached; later constructions skip the setup block.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public _getxmltickerhistory_aspx() {
            AppRelativeVirtualPath = "~/_GetXMLTickerHistory.aspx";
            if ((ASP._getxmltickerhistory_aspx.@__initialized == false)) {
                System.String[] dependencies;
                dependencies = new string[1];
                dependencies[0] = "~/_GetXMLTickerHistory.aspx";
                ASP._getxmltickerhistory_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP._getxmltickerhistory_aspx.@__initialized = true;
            }
            // Set per instance, so each request for this page gets the same script timeout.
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
        private void @__BuildControlTree(ASP._getxmltickerhistory_aspx @__ctrl) {
            this.InitializeCulture();
            // The render delegate replaces child-control rendering, so the XML is the whole
            // response body.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            this.@__PageInspector_BeginRenderTracing(new object[] {
                        @__w,
                        "/DemoFMSWeb_csh/_GetXMLTickerHistory.aspx",
                        293,
                        182,
                        false});
            
            // Buffering lets the whole XML result be assembled before anything is sent.
            System.Web.HttpContext.Current.Response.Buffer = true;
            
            // A missing ticker key yields null, which is passed to GetHistory as it is.
            ticker = System.Web.HttpContext.Current.Request["ticker"];
            
            rs = objHistory.GetHistory(ticker);
            
            // This runs on every request, since no branch here skips the output.
            base.WriteXML_Recordset(rs);
            
            this.@__PageInspector_EndRenderTracing(new object[] {
                        @__w});
        }
        
        private static System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        /// <summary>
        /// Returns the named static tracing method, or null when the tracing type cannot be
        /// resolved.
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
            // Invoke receives a null target because the tracing helpers are static methods.
            if ((ASP._getxmltickerhistory_aspx.@__PageInspector_BeginRenderTracingMethod != null)) {
                ASP._getxmltickerhistory_aspx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void @__PageInspector_EndRenderTracing(object[] parameters) {
            if ((ASP._getxmltickerhistory_aspx.@__PageInspector_EndRenderTracingMethod != null)) {
                ASP._getxmltickerhistory_aspx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Adds the cached dependency list to this request's response.
            this.AddWrappedFileDependencies(ASP._getxmltickerhistory_aspx.@__fileDependencies);
            // Validation must be on before the render delegate reads the ticker value from the
            // request.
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
