/*
 * Builds the checkout page, a header, t_begin_cart and t_end control layout like the other pages,
 * and runs PerformCheckout while rendering. The constructor loads the shared string resource and
 * dependency list once per class. FrameworkInitialize registers them on each instance and builds
 * the children in a fixed order. The render delegate writes literal markup around the children,
 * reaching them by index, and calls PerformCheckout after the t_begin_cart control, so the
 * checkout runs each time the page renders.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Hosting;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    /// <summary>
    /// Marking the handler with IRequiresSessionState gives the request read-write session state
    /// while checkout runs.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class checkout_aspx : DemoFMSWeb_csh._checkout, System.Web.SessionState.IRequiresSessionState, IHttpHandler {
        
        /// <summary>
        /// Guards the one-time initialization in the constructor. Once it is true, every new
        /// instance reuses the static resource and dependency values.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Read once from the page's stored markup. FrameworkInitialize passes it to the base class
        /// at offset 0.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// Stores the wrapped dependency list for "~/checkout.aspx" and the four user control
        /// files. Each instance registers it in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        /// <summary>
        /// Resolved when the class is first used. A null result leaves the trace wrapper that uses
        /// this field doing nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");
        
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        
        /// <summary>
        /// Sets the app-relative path on each instance. The resource read and dependency list are
        /// built only on the first construction, while the flag is false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public checkout_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/checkout.aspx";
            if ((global::ASP.checkout_aspx.@__initialized == false)) {
                global::ASP.checkout_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[5];
                dependencies[0] = "~/checkout.aspx";
                dependencies[1] = "~/t_head.ascx";
                dependencies[2] = "~/t_begin.ascx";
                dependencies[3] = "~/t_begin_cart.ascx";
                dependencies[4] = "~/t_end.ascx";
                global::ASP.checkout_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.checkout_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds. The value of 30000000 is roughly 347 days, and it is
            // set again on every instance.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Typed access to the request profile. Any profile not derived from DefaultProfile causes
        /// an invalid cast.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected global::System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
        
        /// <summary>
        /// Creates the header control, assigns _t_head1, binds the control to this page and sets
        /// its ID. It is added first, so it renders as Controls[0].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
            this._t_head1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_head1";
            // Only slot 1 of the trace arguments is left unset. The array is passed to
            // SetTraceData, which skips the call if the helper was not found.
            object[] __parameters = new object[5];
            __parameters[0] = @__ctrl;
            __parameters[2] = 682;
            __parameters[3] = 44;
            __parameters[4] = false;
            __PageInspector_SetTraceData(__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Uses non-throwing, case-sensitive type resolution. A null type or a missing method name
        /// both produce a null result.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Invokes the static helper, passing null as the target. It does nothing when resolution
        /// returned null.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((__PageInspector_BeginRenderTracingMethod != null)) {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((__PageInspector_EndRenderTracingMethod != null)) {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Creates the t_begin_cart control. It is the second child, rendered as Controls[1] just
        /// before PerformCheckout runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_cart_ascx @__BuildControl_t_begin_cart1() {
            global::ASP.t_begin_cart_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_cart_ascx();
            this._t_begin_cart1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_begin_cart1";
            object[] __parameters = new object[5];
            __parameters[0] = @__ctrl;
            __parameters[2] = 854;
            __parameters[3] = 56;
            __parameters[4] = false;
            __PageInspector_SetTraceData(__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Creates the t_end control. It is the third child, rendered as Controls[2] after
        /// PerformCheckout.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
            this._t_end1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_end1";
            object[] __parameters = new object[5];
            __parameters[0] = @__ctrl;
            __parameters[2] = 1012;
            __parameters[3] = 42;
            __parameters[4] = false;
            __PageInspector_SetTraceData(__parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Sets the culture first, then adds t_head, t_begin_cart and t_end in that order. The
        /// render delegate relies on those positions, so the order here and the indexes in
        /// __Render__control1 must change together.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.checkout_aspx @__ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1;
            @__ctrl1 = this.@__BuildControl_t_head1();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_cart_ascx @__ctrl2;
            @__ctrl2 = this.@__BuildControl_t_begin_cart1();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3;
            @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Writes the page with buffering on: opening markup, the header control, title and body
        /// start, the t_begin_cart control, the PerformCheckout call, the t_end control and closing
        /// tags. Each block is wrapped in a BeginRenderTracing and EndRenderTracing pair.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            object[] __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 541;
            __parameters[3] = 54;
            __parameters[4] = false;
            __PageInspector_BeginRenderTracing(__parameters);
 // Buffering is set before this method's first write, so the response is held until it is flushed
 // or completed.
 System.Web.HttpContext.Current.Response.Buffer = true; 
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
            __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 595;
            __parameters[3] = 18;
            __parameters[4] = true;
            __PageInspector_BeginRenderTracing(__parameters);
@__w.Write("\r\n<html>\r\n<head>\r\n");
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
parameterContainer.Controls[0].RenderControl(@__w);
            __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 726;
            __parameters[3] = 47;
            __parameters[4] = true;
            __PageInspector_BeginRenderTracing(__parameters);
@__w.Write("\r\n\r\n\t<title>Checkout</title>\r\n</head>\r\n<body>\r\n");
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
// The t_begin_cart control renders after the title and body start.
parameterContainer.Controls[1].RenderControl(@__w);
            __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 910;
            __parameters[3] = 4;
            __parameters[4] = true;
            __PageInspector_BeginRenderTracing(__parameters);
@__w.Write("\r\n\r\n");
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
            __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 914;
            __parameters[3] = 29;
            __parameters[4] = false;
            __PageInspector_BeginRenderTracing(__parameters);
 // PerformCheckout has no request check around it, so it runs on every render of this page. It is
 // not given __w.
 PerformCheckout(); 
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
parameterContainer.Controls[2].RenderControl(@__w);
            __parameters = new object[5];
            __parameters[0] = @__w;
            __parameters[1] = "/DemoFMSWeb_csh/checkout.aspx";
            __parameters[2] = 1054;
            __parameters[3] = 24;
            __parameters[4] = true;
            __PageInspector_BeginRenderTracing(__parameters);
@__w.Write("\r\n\r\n</body>\r\n</html>\r\n\r\n");
            __parameters = new object[1];
            __parameters[0] = @__w;
            __PageInspector_EndRenderTracing(__parameters);
        }
        
        /// <summary>
        /// The resource pointer and control tree are set up before the page renders, and the
        /// dependencies are added after the tree is built. ValidateInput enables request
        /// validation, so request values read during checkout throw HttpRequestValidationException
        /// if judged dangerous.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            base.SetStringResourcePointer(global::ASP.checkout_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            base.AddWrappedFileDependencies(global::ASP.checkout_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Returns the same fixed type hash as the browse and cart pages.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1320145901;
        }
        
        /// <summary>
        /// Forwards to the base page, whose lifecycle calls FrameworkInitialize and the render
        /// delegate that runs PerformCheckout.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
