/*
 * Serves three pages, store, ViewProduct and FindProduct, each as a class that derives from its
 * own base class in DemoFMSWeb_csh and adds session access. On construction, each class fills its
 * own static state once per type (a string resource and a file-dependency object).
 * FrameworkInitialize then builds a tree of three user controls (head, begin-cart and end) in a
 * fixed order and installs a render delegate. That delegate writes literal markup around the three
 * children, picking them by index 0, 1 and 2. The two product pages first read a request value and
 * redirect to store.aspx when it is missing or empty. Each output step is wrapped in tracing calls
 * that do nothing unless a helper type resolved when the class loaded, and a factory class at the
 * end creates these pages and three other page types.
 */
namespace ASP {
    #line 1 ".\store.aspx"
    using System;
    
    #line default
    #line hidden
    
    #line 1 ".\store.aspx"
    
    #line default
    #line hidden
    using System.Web;
    
    #line 1 ".\store.aspx"
    using System.Web.Caching;
    
    #line default
    #line hidden
    
    #line 1 ".\store.aspx"
    using System.Web.SessionState;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 1 ".\store.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    #line 1 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 11 ".\store.aspx"
    using DemoFMSWeb_csh;
    
    #line default
    #line hidden
    
    #line 10 ".\store.aspx"
    using System.Data.SqlClient;
    
    #line default
    #line hidden
    
    #line 9 ".\store.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    #line 8 ".\store.aspx"
    using System.Web.Security;
    
    #line default
    #line hidden
    
    #line 13 ".\store.aspx"
    using System.Web.DynamicData;
    
    #line default
    #line hidden
    
    #line 12 ".\store.aspx"
    using System.Web.ModelBinding;
    
    #line default
    #line hidden
    
    #line 11 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 10 ".\store.aspx"
    
    #line default
    #line hidden
    
    #line 9 ".\store.aspx"
    using System.Diagnostics;
    
    #line default
    #line hidden
    
    #line 8 ".\store.aspx"
    
    #line default
    #line hidden
    
    
    /// <summary>
    /// Besides the base class, the page implements IRequiresSessionState, which makes ASP.NET give
    /// its requests read-write session state, and IHttpHandler, through which the runtime hands it
    /// each request.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class store_aspx : global::DemoFMSWeb_csh._store, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        
        /// <summary>
        /// A per-type flag, not a per-instance one: once the first constructor sets it, later
        /// instances skip reading the string resource and rebuilding the dependency object.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds what ReadStringResource returned on first construction. FrameworkInitialize passes
        /// it to SetStringResourcePointer, and WriteUTF8ResourceString in the render delegate
        /// writes markup from it, so it must be set before any page renders.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// The wrapped dependency object built from the five paths in the constructor. Every
        /// instance registers this same object in FrameworkInitialize rather than building its own.
        /// </summary>
        private static object @__fileDependencies;
        
        /// <summary>
        /// Static initializers run once per type. Each of these three fields stays null when the
        /// helper type or method cannot be found, and the matching wrapper method then skips the
        /// call, so a page renders the same with or without the helper.
        /// </summary>
        private static global::System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public store_aspx() {
            // Sets the virtual path the page serves; the same path is the first entry in the
            // dependency list below.
            this.@AppRelativeVirtualPath = "~/store.aspx";
            // Only the first construction of this type enters this block. The flag is set last,
            // after both static fields have been assigned.
            if ((global::ASP.store_aspx.@__initialized == false)) {
                global::ASP.store_aspx.@__stringResource = this.@ReadStringResource();
                string[] dependencies;
                // The array is fixed at five entries: the page file and four user-control files.
                // Adding another dependency means raising this size as well as adding a slot, or
                // the assignment throws IndexOutOfRangeException.
                dependencies = new string[5];
                dependencies[0] = "~/store.aspx";
                dependencies[1] = "~/t_head.ascx";
                dependencies[2] = "~/t_begin.ascx";
                dependencies[3] = "~/t_begin_cart.ascx";
                dependencies[4] = "~/t_end.ascx";
                object fileDependencies;
                // Turns the path list into one object that is kept in a static field and reused by
                // all later instances.
                fileDependencies = this.@GetWrappedFileDependencies(dependencies);
                global::ASP.store_aspx.@__fileDependencies = fileDependencies;
                global::ASP.store_aspx.@__initialized = true;
            }
            // ScriptTimeout is measured in seconds, so 30,000,000 works out to about 347 days
            // (30,000,000 / 86,400 ≈ 347.2). Unlike the block above, this runs on every
            // construction.
            this.@Server.@ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Casts the request's profile to DefaultProfile. A null profile stays null, but a profile
        /// of another type makes the cast throw InvalidCastException.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.@Context.@Profile));
            }
        }
        
        /// <summary>
        /// Shortcut to the HttpApplication object handling the current request, read fresh from
        /// Context on each access.
        /// </summary>
        protected global::System.Web.HttpApplication @ApplicationInstance {
            get {
                return this.@Context.@ApplicationInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
            this.@_t_head1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_head1";
            
            #line 1 ".\store.aspx"
            // A five-slot argument array for the SetTraceData helper. Slot 0 is the control, slot
            // 1 is left null, and slots 2 to 4 are fixed values. Reflection passes the array by
            // position, so its length must match the helper's parameter count.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 673;
            parameters[3] = 44;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Resolves the helper type from its assembly-qualified name with throwOnError and
        /// ignoreCase both false. A missing assembly or type therefore gives null instead of an
        /// exception, and this method returns null. Otherwise it returns GetMethod's result, which
        /// is itself null when no public method has that name.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            
            #line default
            #line hidden
            global::System.Type type;
            type = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTo" +
                    "ols.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5" +
                    "f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// Invokes the helper as a static method (null target) only when it was found at type load.
        /// Otherwise it returns without doing anything.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.store_aspx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.store_aspx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Same guard as SetTraceData. Render code calls this before each traced block of output,
        /// with the writer and the page path in the argument array.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((global::ASP.store_aspx.@__PageInspector_BeginRenderTracingMethod != null)) {
                global::ASP.store_aspx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Closes a block opened by BeginRenderTracing. Its array holds only the writer, so each
        /// Begin call in the render method is followed by exactly one End call.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((global::ASP.store_aspx.@__PageInspector_EndRenderTracingMethod != null)) {
                global::ASP.store_aspx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_cart_ascx @__BuildControl_t_begin_cart1() {
            global::ASP.t_begin_cart_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_cart_ascx();
            this.@_t_begin_cart1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_begin_cart1";
            
            #line 1 ".\store.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 842;
            parameters[3] = 56;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
            this.@_t_end1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_end1";
            
            #line 1 ".\store.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1264;
            parameters[3] = 42;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.store_aspx @__ctrl) {
            this.@InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            // Children are added through IParserAccessor.AddParsedSubObject, which appends each
            // control to the page's Controls collection in call order.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.@AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_cart_ascx @__ctrl2 = this.@__BuildControl_t_begin_cart1();
            @__parser.@AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.@AddParsedSubObject(@__ctrl3);
            // Once a render delegate is set, rendering the page's children calls
            // __Render__control1 instead of rendering Controls in sequence. Each child therefore
            // appears only where that method explicitly renders it.
            @__ctrl.@SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Writes the whole page. It turns on response buffering, then writes head and body markup
        /// around the three child controls, with each output block wrapped in
        /// Begin/EndRenderTracing. parameterContainer is the page passed in by the delegate, so its
        /// Controls are the three children added in __BuildControlTree.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            
            #line 1 ".\store.aspx"
            // Begin calls carry five arguments, with slot 1 set to the page's path. The matching
            // End call reuses the variable with a one-slot array holding only the writer.
            object[] parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/store.aspx";
            parameters[2] = 532;
            parameters[3] = 54;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 5 ".\store.aspx"
 // With buffering on, output is held on the server until the response is flushed or ends, instead
 // of being sent as it is written.
 HttpContext.Current.Response.Buffer = true; 
            
            #line default
            #line hidden
            
            #line 1 ".\store.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\store.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/store.aspx";
            parameters[2] = 586;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Opens the document and the head element; the head user control renders next, inside
            // it.
            @__w.Write("\r\n<html>\r\n<head>\r\n");
            
            #line 1 ".\store.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 12 ".\store.aspx"
 // Child 0 is the t_head control. If the tree held fewer than three children, this and the later
 // index lookups would throw ArgumentOutOfRangeException.
 parameterContainer.Controls[0].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\store.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/store.aspx";
            parameters[2] = 717;
            parameters[3] = 44;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Writes the title, closes head and opens body, so the next control is the first
            // content in the body.
            @__w.Write("\r\n\r\n\t<title>Store</title>\r\n</head>\r\n<body>\r\n");
            
            #line 1 ".\store.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 26 ".\store.aspx"
 // Child 1 is the begin-cart control, rendered at the top of the body.
 parameterContainer.Controls[1].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\store.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/store.aspx";
            parameters[2] = 898;
            parameters[3] = 299;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Writes a block of markup from the string resource instead of a literal. This depends
            // on SetStringResourcePointer having run in FrameworkInitialize, which always happens
            // before render.
            this.@WriteUTF8ResourceString(@__w, 508, 299, true);
            
            #line 1 ".\store.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 52 ".\store.aspx"
 // Child 2 is the t_end control, rendered after the resource block and before the closing tags.
 parameterContainer.Controls[2].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\store.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/store.aspx";
            parameters[2] = 1306;
            parameters[3] = 22;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Closes body and html. This is the last output the delegate writes.
            @__w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            
            #line 1 ".\store.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void @FrameworkInitialize() {
            base.@FrameworkInitialize();
            this.@SetStringResourcePointer(global::ASP.store_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.@AddWrappedFileDependencies(global::ASP.store_aspx.@__fileDependencies);
            this.@Request.@ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1320145901;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void @ProcessRequest(global::System.Web.HttpContext context) {
            base.@ProcessRequest(context);
        }
    }
}
namespace ASP {
    
    #line 1 ".\ViewProduct.aspx"
    using System;
    
    #line default
    #line hidden
    
    #line 1 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    using System.Web;
    
    #line 1 ".\ViewProduct.aspx"
    using System.Web.Caching;
    
    #line default
    #line hidden
    
    #line 1 ".\ViewProduct.aspx"
    using System.Web.SessionState;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 1 ".\ViewProduct.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    #line 1 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 11 ".\ViewProduct.aspx"
    using DemoFMSWeb_csh;
    
    #line default
    #line hidden
    
    #line 10 ".\ViewProduct.aspx"
    using System.Data.SqlClient;
    
    #line default
    #line hidden
    
    #line 9 ".\ViewProduct.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    #line 8 ".\ViewProduct.aspx"
    using System.Web.Security;
    
    #line default
    #line hidden
    
    #line 13 ".\ViewProduct.aspx"
    using System.Web.DynamicData;
    
    #line default
    #line hidden
    
    #line 12 ".\ViewProduct.aspx"
    using System.Web.ModelBinding;
    
    #line default
    #line hidden
    
    #line 11 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 10 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    #line 9 ".\ViewProduct.aspx"
    using System.Diagnostics;
    
    #line default
    #line hidden
    
    #line 8 ".\ViewProduct.aspx"
    
    #line default
    #line hidden
    
    
    /// <summary>
    /// Has the same shape as store_aspx but a different base class, path and literal text. It also
    /// adds a check of the SKU request value before any markup is written.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class viewproduct_aspx : global::DemoFMSWeb_csh._ViewProduct, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        
        /// <summary>
        /// This type's own once-only flag. Static fields are per class, so store_aspx and this page
        /// never share a string resource or dependency object.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        /// <summary>
        /// Resolves the same three helper methods independently for this type; any of them may be
        /// null.
        /// </summary>
        private static global::System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public viewproduct_aspx() {
            this.@AppRelativeVirtualPath = "~/ViewProduct.aspx";
            if ((global::ASP.viewproduct_aspx.@__initialized == false)) {
                global::ASP.viewproduct_aspx.@__stringResource = this.@ReadStringResource();
                string[] dependencies;
                dependencies = new string[5];
                dependencies[0] = "~/ViewProduct.aspx";
                dependencies[1] = "~/t_head.ascx";
                dependencies[2] = "~/t_begin.ascx";
                dependencies[3] = "~/t_begin_cart.ascx";
                dependencies[4] = "~/t_end.ascx";
                object fileDependencies;
                fileDependencies = this.@GetWrappedFileDependencies(dependencies);
                global::ASP.viewproduct_aspx.@__fileDependencies = fileDependencies;
                global::ASP.viewproduct_aspx.@__initialized = true;
            }
            // Set on every construction; 30,000,000 seconds is about 347 days.
            this.@Server.@ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Returns null when Context.Profile is null, and throws when the profile is not a
        /// DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.@Context.@Profile));
            }
        }
        
        protected global::System.Web.HttpApplication @ApplicationInstance {
            get {
                return this.@Context.@ApplicationInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
            this.@_t_head1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_head1";
            
            #line 1 ".\ViewProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 848;
            parameters[3] = 44;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Returns null rather than throwing when the helper assembly cannot be loaded, because
        /// throwOnError is false.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            
            #line default
            #line hidden
            global::System.Type type;
            type = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTo" +
                    "ols.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5" +
                    "f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }
        
        /// <summary>
        /// A no-op when SetTraceData was not found at type load.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.viewproduct_aspx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.viewproduct_aspx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((global::ASP.viewproduct_aspx.@__PageInspector_BeginRenderTracingMethod != null)) {
                global::ASP.viewproduct_aspx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((global::ASP.viewproduct_aspx.@__PageInspector_EndRenderTracingMethod != null)) {
                global::ASP.viewproduct_aspx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_cart_ascx @__BuildControl_t_begin_cart1() {
            global::ASP.t_begin_cart_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_cart_ascx();
            this.@_t_begin_cart1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_begin_cart1";
            
            #line 1 ".\ViewProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1024;
            parameters[3] = 56;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
            this.@_t_end1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_end1";
            
            #line 1 ".\ViewProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1178;
            parameters[3] = 42;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.viewproduct_aspx @__ctrl) {
            this.@InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.@AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_cart_ascx @__ctrl2 = this.@__BuildControl_t_begin_cart1();
            @__parser.@AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.@AddParsedSubObject(@__ctrl3);
            @__ctrl.@SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Unlike store.aspx, the first traced block reads SKU and may redirect before any markup
        /// has been written.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            
            #line 1 ".\ViewProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 550;
            parameters[3] = 211;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 6 ".\ViewProduct.aspx"
 // Buffering is switched on before any output, so nothing has been sent when the redirect below
 // runs.
 HttpContext.Current.Response.Buffer = true; 
            
            #line default
            #line hidden
            
            #line 9 ".\ViewProduct.aspx"
 // HttpRequest's indexer searches the query string, form, cookies and server variables in that
 // order, so SKU can come from any of them. Because ValidateInput ran in FrameworkInitialize, this
 // read throws HttpRequestValidationException for a value that fails request validation.
 m_sku = HttpContext.Current.Request["SKU"]; 
            
            #line default
            #line hidden
            
            #line 10 ".\ViewProduct.aspx"
 // Both a missing value (null) and an empty one (as in ?SKU=) take this branch.
 if(String.IsNullOrEmpty(m_sku)) { 
            
            #line default
            #line hidden
            
            #line 12 ".\ViewProduct.aspx"
                // Redirect with only a URL ends the response, so nothing after this line,
                // including EmitProduct, runs for the request. The target is resolved relative to
                // the current page's path.
                HttpContext.Current.Response.Redirect("store.aspx"); 
            
            #line default
            #line hidden
            
            #line 13 ".\ViewProduct.aspx"
 } 
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 761;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            @__w.Write("\r\n<html>\r\n<head>\r\n");
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 21 ".\ViewProduct.aspx"
 // Child 0, the head control, renders inside the head element.
 parameterContainer.Controls[0].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 892;
            parameters[3] = 51;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Writes the title, closes head and opens body.
            @__w.Write("\r\n\r\n\t<title>View Product</title>\r\n</head>\r\n<body>\r\n");
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 35 ".\ViewProduct.aspx"
 // Child 1, the begin-cart control, renders first in the body.
 parameterContainer.Controls[1].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 1080;
            parameters[3] = 4;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            @__w.Write("\r\n\r\n");
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 1084;
            parameters[3] = 25;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 41 ".\ViewProduct.aspx"
  // Reached only when m_sku is non-empty, because the branch above ends the response otherwise.
  // The call comes between the begin-cart control and the end control.
  EmitProduct(); 
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 43 ".\ViewProduct.aspx"
 // Child 2, the end control, renders after EmitProduct returns.
 parameterContainer.Controls[2].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/ViewProduct.aspx";
            parameters[2] = 1220;
            parameters[3] = 24;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Closes body and html.
            @__w.Write("\r\n\r\n</body>\r\n</html>\r\n\r\n");
            
            #line 1 ".\ViewProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void @FrameworkInitialize() {
            base.@FrameworkInitialize();
            this.@SetStringResourcePointer(global::ASP.viewproduct_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.@AddWrappedFileDependencies(global::ASP.viewproduct_aspx.@__fileDependencies);
            this.@Request.@ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1320145901;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void @ProcessRequest(global::System.Web.HttpContext context) {
            base.@ProcessRequest(context);
        }
    }
}
namespace ASP {
    
    #line 1 ".\FindProduct.aspx"
    using System;
    
    #line default
    #line hidden
    
    #line 1 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    using System.Web;
    
    #line 1 ".\FindProduct.aspx"
    using System.Web.Caching;
    
    #line default
    #line hidden
    
    #line 1 ".\FindProduct.aspx"
    using System.Web.SessionState;
    
    #line default
    #line hidden
    using System.Web.Security;
    
    #line 1 ".\FindProduct.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    #line 1 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 1 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 11 ".\FindProduct.aspx"
    using DemoFMSWeb_csh;
    
    #line default
    #line hidden
    
    #line 10 ".\FindProduct.aspx"
    using System.Data.SqlClient;
    
    #line default
    #line hidden
    
    #line 9 ".\FindProduct.aspx"
    using System.Web.Profile;
    
    #line default
    #line hidden
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    #line 8 ".\FindProduct.aspx"
    using System.Web.Security;
    
    #line default
    #line hidden
    
    #line 13 ".\FindProduct.aspx"
    using System.Web.DynamicData;
    
    #line default
    #line hidden
    
    #line 12 ".\FindProduct.aspx"
    using System.Web.ModelBinding;
    
    #line default
    #line hidden
    
    #line 11 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 10 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    #line 9 ".\FindProduct.aspx"
    using System.Diagnostics;
    
    #line default
    #line hidden
    
    #line 8 ".\FindProduct.aspx"
    
    #line default
    #line hidden
    
    
    /// <summary>
    /// Has the same shape as viewproduct_aspx but reads the find value, requires it before
    /// rendering, and wraps the base class's EmitProducts call in table tags.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class findproduct_aspx : global::DemoFMSWeb_csh._FindProduct, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        
        /// <summary>
        /// Once-only flag for this type, separate from the other two pages' flags.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        private static global::System.Reflection.MethodInfo @__PageInspector_SetTraceDataMethod = @__PageInspector_LoadHelper("SetTraceData");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_BeginRenderTracingMethod = @__PageInspector_LoadHelper("BeginRenderTracing");
        
        private static global::System.Reflection.MethodInfo @__PageInspector_EndRenderTracingMethod = @__PageInspector_LoadHelper("EndRenderTracing");
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public findproduct_aspx() {
            this.@AppRelativeVirtualPath = "~/FindProduct.aspx";
            if ((global::ASP.findproduct_aspx.@__initialized == false)) {
                global::ASP.findproduct_aspx.@__stringResource = this.@ReadStringResource();
                string[] dependencies;
                dependencies = new string[5];
                dependencies[0] = "~/FindProduct.aspx";
                dependencies[1] = "~/t_head.ascx";
                dependencies[2] = "~/t_begin.ascx";
                dependencies[3] = "~/t_begin_cart.ascx";
                dependencies[4] = "~/t_end.ascx";
                object fileDependencies;
                fileDependencies = this.@GetWrappedFileDependencies(dependencies);
                global::ASP.findproduct_aspx.@__fileDependencies = fileDependencies;
                global::ASP.findproduct_aspx.@__initialized = true;
            }
            // 30,000,000 seconds, the same timeout as the other two pages.
            this.@Server.@ScriptTimeout = 30000000;
        }
        
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.@Context.@Profile));
            }
        }
        
        protected global::System.Web.HttpApplication @ApplicationInstance {
            get {
                return this.@Context.@ApplicationInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
            this.@_t_head1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_head1";
            
            #line 1 ".\FindProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 851;
            parameters[3] = 44;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        /// <summary>
        /// Same lookup as in the other pages: a missing helper type yields null, and every later
        /// trace call then does nothing.
        /// </summary>
        private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            
            #line default
            #line hidden
            global::System.Type type;
            type = global::System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTo" +
                    "ols.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5" +
                    "f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }
        
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((global::ASP.findproduct_aspx.@__PageInspector_SetTraceDataMethod != null)) {
                global::ASP.findproduct_aspx.@__PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((global::ASP.findproduct_aspx.@__PageInspector_BeginRenderTracingMethod != null)) {
                global::ASP.findproduct_aspx.@__PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((global::ASP.findproduct_aspx.@__PageInspector_EndRenderTracingMethod != null)) {
                global::ASP.findproduct_aspx.@__PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_cart_ascx @__BuildControl_t_begin_cart1() {
            global::ASP.t_begin_cart_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_cart_ascx();
            this.@_t_begin_cart1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_begin_cart1";
            
            #line 1 ".\FindProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1027;
            parameters[3] = 56;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
            this.@_t_end1 = @__ctrl;
            @__ctrl.@InitializeAsUserControl(this.@Page);
            @__ctrl.@ID = "_t_end1";
            
            #line 1 ".\FindProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1201;
            parameters[3] = 42;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            
            #line default
            #line hidden
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.findproduct_aspx @__ctrl) {
            this.@InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.@AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_cart_ascx @__ctrl2 = this.@__BuildControl_t_begin_cart1();
            @__parser.@AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.@AddParsedSubObject(@__ctrl3);
            @__ctrl.@SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Reads find, redirects when it is empty, then writes the head, title, an opening table
        /// tag, the rows from EmitProducts, the closing table tag and the end control.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            
            #line 1 ".\FindProduct.aspx"
            object[] parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 550;
            parameters[3] = 214;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 9 ".\FindProduct.aspx"
 // Buffering is set before any output, so the redirect below can still replace the response.
 HttpContext.Current.Response.Buffer = true; 
            
            #line default
            #line hidden
            
            #line 14 ".\FindProduct.aspx"
 // Read through the same indexer as SKU, so find may come from the query string, form, cookies or
 // server variables, and it is checked by request validation.
 m_desc = HttpContext.Current.Request["find"]; 
            
            #line default
            #line hidden
            
            #line 15 ".\FindProduct.aspx"
 // Null or empty: for example, a request with ?find= and nothing after it is sent back to the
 // store page.
 if(String.IsNullOrEmpty(m_desc)) { 
            
            #line default
            #line hidden
            
            #line 17 ".\FindProduct.aspx"
				// Ending the response here means EmitProducts and all markup below are skipped
				// when there is no search value.
				HttpContext.Current.Response.Redirect("store.aspx"); 
            
            #line default
            #line hidden
            
            #line 18 ".\FindProduct.aspx"
 } 
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 764;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            @__w.Write("\r\n<html>\r\n<head>\r\n");
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 26 ".\FindProduct.aspx"
 parameterContainer.Controls[0].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 895;
            parameters[3] = 51;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            @__w.Write("\r\n\r\n\t<title>Find Product</title>\r\n</head>\r\n<body>\r\n");
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 40 ".\FindProduct.aspx"
 parameterContainer.Controls[1].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 1083;
            parameters[3] = 13;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Opens a table before EmitProducts, so anything it writes lands between these tags
            // and the closing tag written after it.
            @__w.Write("\r\n\r\n<table>\r\n");
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 1096;
            parameters[3] = 26;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 48 ".\FindProduct.aspx"
  // Runs only when m_desc is non-empty, after the begin-cart control and the opening table tag.
  EmitProducts(); 
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 1122;
            parameters[3] = 12;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            // Closes the table opened before EmitProducts.
            @__w.Write("\r\n</table>\r\n");
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
            
            #line 50 ".\FindProduct.aspx"
 // Child 2, the end control, renders after the table.
 parameterContainer.Controls[2].RenderControl(@__w); 
            
            #line default
            #line hidden
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = "/DemoFMSWeb_csh/FindProduct.aspx";
            parameters[2] = 1243;
            parameters[3] = 24;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            
            #line default
            #line hidden
            @__w.Write("\r\n\r\n</body>\r\n</html>\r\n\r\n");
            
            #line 1 ".\FindProduct.aspx"
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void @FrameworkInitialize() {
            base.@FrameworkInitialize();
            this.@SetStringResourcePointer(global::ASP.findproduct_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.@AddWrappedFileDependencies(global::ASP.findproduct_aspx.@__fileDependencies);
            this.@Request.@ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -2013545963;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void @ProcessRequest(global::System.Web.HttpContext context) {
            base.@ProcessRequest(context);
        }
    }
}
namespace __ASP {
    
    
    using ASP;
    
    
    #line 1 "app_web_mid3bj3r.9.cs"
    /// <summary>
    /// Holds one static creator for each of six page types: cart, checkout, browse, store,
    /// ViewProduct and FindProduct. The private constructor means the class itself is never
    /// instantiated. Each creator returns a new page typed as object, so all six share one
    /// signature.
    /// </summary>
    internal class FastObjectFactory_app_web_mid3bj3r {
        
        private FastObjectFactory_app_web_mid3bj3r() {
        }
        
        /// <summary>
        /// Each call allocates a fresh page, so the control tree and request data a page builds
        /// belong to that one object.
        /// </summary>
        private static object Create_ASP_cart_aspx() {
            return new ASP.cart_aspx();
        }
        
        private static object Create_ASP_checkout_aspx() {
            return new ASP.checkout_aspx();
        }
        
        private static object Create_ASP_browse_aspx() {
            return new ASP.browse_aspx();
        }
        
        /// <summary>
        /// Constructing store_aspx runs its constructor. On the first call for the type, that also
        /// reads the string resource and builds the shared dependency object.
        /// </summary>
        private static object Create_ASP_store_aspx() {
            return new ASP.store_aspx();
        }
        
        /// <summary>
        /// Same pattern for viewproduct_aspx, whose once-only setup is tracked separately from
        /// store_aspx.
        /// </summary>
        private static object Create_ASP_viewproduct_aspx() {
            return new ASP.viewproduct_aspx();
        }
        
        /// <summary>
        /// Same pattern for findproduct_aspx; each call returns a new instance.
        /// </summary>
        private static object Create_ASP_findproduct_aspx() {
            return new ASP.findproduct_aspx();
        }
    }
}
