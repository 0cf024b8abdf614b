/*
 * Renders the head part of a page. It stops the response when the browser has disconnected, sets
 * the g_bUseMenu flag, runs the base VerifyLogin check and then writes the script, expiry and
 * stylesheet tags. Its only state is the static initialized flag and the render delegate installed
 * in FrameworkInitialize. There is no string resource, so all markup is written from literals in
 * the render method.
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
    public class t_head_ascx : DemoFMSWeb_csh._t_head {
        
        private static bool @__initialized;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public t_head_ascx() {
            AppRelativeVirtualPath = "~/t_head.ascx";
            if ((ASP.t_head_ascx.@__initialized == false)) {
                ASP.t_head_ascx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Casts the context profile; a profile of another configured type makes this throw.
        /// </summary>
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
        private void @__BuildControlTree(ASP.t_head_ascx @__ctrl) {
            // Makes __Render__control1 the sole producer of this control's output.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            this.@__PageInspector_BeginRenderTracing(new object[] {
                        @__w,
                        "/DemoFMSWeb_csh/t_head.ascx",
                        238,
                        160,
                        false});
            
            // Response.End stops the request here, so neither the login check nor the markup runs
            // for a client that is gone.
            if (!System.Web.HttpContext.Current.Response.IsClientConnected) {
                
                System.Web.HttpContext.Current.Response.End();
            }
            
            // Set on every render, before VerifyLogin runs.
            g_bUseMenu = true;
            
            // Runs after the connection check and before this control writes any markup.
            base.VerifyLogin();
            
            this.@__PageInspector_EndRenderTracing(new object[] {
                        @__w});
            this.@__PageInspector_BeginRenderTracing(new object[] {
                        @__w,
                        "/DemoFMSWeb_csh/t_head.ascx",
                        398,
                        173,
                        true});
            // The script and stylesheet paths are relative, so they resolve against the requesting
            // page's folder. The Expires value lies in the past, so browsers treat the page as
            // already expired.
            __w.Write("\r\n<script src=\"jscripts.js\" language=\"JavaScript\"></script>\r\n<meta http-equiv=\"Expires\" content=\"Tue, 04 Dec 1993 21:29:02 GMT\">\r\n<link rel=\"stylesheet\" href=\"styles.css\">\r\n");
            this.@__PageInspector_EndRenderTracing(new object[] {
                        @__w});
        }
        
        private static System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        /// <summary>
        /// Type.GetType is told not to throw, so a missing tracing assembly returns null and
        /// tracing is skipped.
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
            if ((ASP.t_head_ascx.@__PageInspector_BeginRenderTracingMethod != null)) {
                ASP.t_head_ascx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void @__PageInspector_EndRenderTracing(object[] parameters) {
            if ((ASP.t_head_ascx.@__PageInspector_EndRenderTracingMethod != null)) {
                ASP.t_head_ascx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // No resource pointer is bound, unlike t_end, because every write here uses string
            // literals.
            this.@__BuildControlTree(this);
        }
    }
}
