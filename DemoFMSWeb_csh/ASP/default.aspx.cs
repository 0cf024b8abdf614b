/*
 * Serves the default page as a login form: the constructor loads shared page resources once per
 * type, FrameworkInitialize builds a control tree holding a header user control, and a render
 * delegate then streams the page. The render delegate writes fixed markup, renders the header,
 * calls ProcessLogin from the base class, and then writes msg and the HTML-encoded email and
 * password into the form. Every write is wrapped in Page Inspector tracing calls, which do nothing
 * unless the BrowserLink tracing helper type can be loaded. The string resource, the file
 * dependencies and the reflected helper methods are static, so all instances share them.
 */
namespace ASP {
    using System;
    using System.Reflection;
    using System.Resources;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class default_aspx : DemoFMSWeb_csh._default, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set by the first constructor after it fills __stringResource and __fileDependencies;
        /// later instances skip that work and reuse the static values.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        /// <summary>
        /// Each of these three fields is resolved once, when the type is first used. A field stays
        /// null when the tracing helper cannot be found, and its wrapper method then does nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");
        
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public default_aspx() {
            this.AppRelativeVirtualPath = "~/default.aspx";
            if ((default_aspx.@__initialized == false)) {
                default_aspx.@__stringResource = this.ReadStringResource();
                string[] dependencies = new string[2];
                dependencies[0] = "~/default.aspx";
                dependencies[1] = "~/t_head.ascx";
                default_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                default_aspx.@__initialized = true;
            }
            // This runs on every construction, outside the one-time block, so the server's script
            // timeout is set again for each request.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Casts the context's profile to DefaultProfile, so a profile object of any other type
        /// makes this getter throw.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
        
        /// <summary>
        /// Creates the header user control and stores it in _t_head1 before initialising it against
        /// this page. It then gives the control the id "_t_head1" and reports it to Page Inspector
        /// through SetTraceData.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private t_head_ascx @__BuildControl_t_head1() {
            t_head_ascx @__ctrl;
            @__ctrl = new t_head_ascx();
            this._t_head1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_head1";
            System.Object[] method_parameters = new Object[] {
                    @__ctrl,
                    null,
                    (int)463,
                    (int)44,
                    (bool)false};
            __PageInspector_SetTraceData(method_parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Type.GetType is called with throwOnError false, so a missing assembly or type gives null
        /// instead of an exception. GetMethod likewise returns null when no public method has that
        /// name, so callers treat null as tracing being off.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // If the type is loaded into memory, the helper
            //  APIs are available and Page Inspector is most
            //  likely attached.
            Type helperType = 
                    Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// All three wrappers follow the same pattern: they invoke the static helper with no target
        /// object only when it was found, and otherwise return silently.
        /// </summary>
        private void __PageInspector_SetTraceData(System.Object[] parameters) {
            if ((default_aspx.__PageInspector_SetTraceDataMethod != null)) {
                default_aspx.__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_BeginRenderTracing(System.Object[] parameters) {
            if ((default_aspx.__PageInspector_BeginRenderTracingMethod != null)) {
                default_aspx.__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_EndRenderTracing(System.Object[] parameters) {
            if ((default_aspx.__PageInspector_EndRenderTracingMethod != null)) {
                default_aspx.__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(default_aspx @__ctrl) {
            // Culture is initialised before any child control is created, so the header control is
            // built under the request's culture.
            this.InitializeCulture();
            t_head_ascx @__ctrl1;
            @__ctrl1 = this.@__BuildControl_t_head1();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The header becomes a parsed child of the page, and the render delegate reads it back
            // as Controls[0].
            @__parser.AddParsedSubObject(@__ctrl1);
            // Replaces normal child rendering with __Render__control1, so the header appears only
            // at the point where that method renders it.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Writes the whole page in a fixed sequence, and each step is wrapped in a begin/end
        /// tracing pair that receives the same writer.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            System.Object[] method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)322,
                    (int)54,
                    (bool)false};
            __PageInspector_BeginRenderTracing(method_parameters);
// Buffering is switched on before anything is written, so the response is held back until the page
// finishes rather than sent in pieces.
System.Web.HttpContext.Current.Response.Buffer = true;
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});
            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)376,
                    (int)18,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
@__w.Write("\r\n<html>\r\n<head>\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});


            // Renders the header control between the opening head markup and the first resource
            // block.
            parameterContainer.Controls[0].RenderControl(@__w);

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)507,
                    (int)406,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
// Fixed blocks of markup are copied from the string resource, which the constructor loads and
// FrameworkInitialize attaches; the numbers pick which block is written.
this.WriteUTF8ResourceString(@__w, 12357, 406, true);
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)913,
                    (int)26,
                    (bool)false};
            __PageInspector_BeginRenderTracing(method_parameters);
// ProcessLogin runs in the middle of rendering, after the opening markup and before msg is
// written. Whatever it leaves in msg, email or password is therefore what the following writes
// output.
ProcessLogin();
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)939,
                    (int)976,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
this.WriteUTF8ResourceString(@__w, 12763, 976, true);
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)1915,
                    (int)8,
                    (bool)false};
            __PageInspector_BeginRenderTracing(method_parameters);
// msg is written as-is into the table cell, just before the markup that closes it.
@__w.Write(msg);
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)1923,
                    (int)83,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
@__w.Write("<br></td>\r\n\t\t\t\t<tr>\r\n\t\t\t\t\t<td>Email:</td><td><input id=\"login\" name=\"login\" value=\"");
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)2006,
                    (int)10,
                    (bool)false};
            __PageInspector_BeginRenderTracing(method_parameters);
// The email is HTML-encoded before it is placed inside the quoted value attribute, so the
// previously entered address reappears in the login field.
@__w.Write(System.Web.HttpUtility.HtmlEncode(email));
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)2016,
                    (int)92,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
@__w.Write("\"></td>\r\n\t\t\t\t<tr>\r\n\t\t\t\t\t<td>Password:</td><td><input type=\"password\" name=\"password\" value=\"");
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)2108,
                    (int)13,
                    (bool)false};
            __PageInspector_BeginRenderTracing(method_parameters);
// The password is handled the same way: it is HTML-encoded and echoed into the value attribute of
// the password input.
@__w.Write(System.Web.HttpUtility.HtmlEncode(password));
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

            method_parameters = new Object[] {
                    @__w,
                    "/DemoFMSWeb_csh/default.aspx",
                    (int)2121,
                    (int)1316,
                    (bool)true};
            __PageInspector_BeginRenderTracing(method_parameters);
// This last resource block completes the page after the form fields.
this.WriteUTF8ResourceString(@__w, 13739, 1316, true);
            __PageInspector_EndRenderTracing(new object[] {
                        @__w});

        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer must be set before __BuildControlTree runs, because the render
            // delegate it installs reads its markup blocks from this resource.
            this.SetStringResourcePointer(default_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(default_aspx.@__fileDependencies);
            // Enables request validation, so reading a form, query or cookie value that holds
            // markup-like content later throws HttpRequestValidationException.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed value that ASP.NET uses when checking that view state belongs to
            // this page type.
            return 1748557441;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Hands off to the base ProcessRequest, which runs the full page lifecycle, including
            // FrameworkInitialize and the render delegate above.
            base.ProcessRequest(context);
        }
    }
}
