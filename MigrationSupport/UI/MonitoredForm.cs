/*
 * Wraps a large set of Windows Forms Form members so that reading, writing or calling them raises
 * notifications around the base implementation. Each property accessor calls InvokeBeforeProperty
 * with the member name and "get" or "set", runs the base Form accessor, then calls
 * InvokeAfterProperty. Each method calls InvokeBeforeMethod and InvokeAfterMethod with the member
 * name and an empty string around the base call; Dispose and Hide are the exceptions and raise
 * nothing. The four helpers turn these calls into the BeforeBaseTouched and AfterBaseTouched
 * events, carrying MonitoredArgs built by MethodArgs or PropertyArgs. Handlers run synchronously
 * on whatever thread touched the member.
 */
using System;
using System.Linq;

namespace MigrationSupportUI
{
    /// <summary>
    /// Wrappers declared virtual without override open a new slot that hides the Form member, so
    /// only calls made through a MonitoredForm-typed reference (or a subclass) reach them; calls
    /// through a Form or Control reference, and the framework's own internal calls, go straight to
    /// the base. Wrappers declared override are reached through any reference type and by the
    /// framework's virtual calls as well.
    /// </summary>
    public class MonitoredForm : System.Windows.Forms.Form
    {
        #region StringReplace targets
        
        /// <summary>
        /// Handlers can only subscribe after construction finishes, so any wrapper reached while
        /// the base constructors run finds both events null and raises nothing.
        /// </summary>
        public MonitoredForm()
        {
        }

        /// <summary>
        /// Holds the button whose click the form performs when Enter is pressed; assigning null
        /// clears it, and the wrapper passes the reference through unchanged.
        /// </summary>
        public virtual System.Windows.Forms.IButtonControl AcceptButton
        {
            get
            {
                // Before is raised ahead of the base getter, so a handler that throws here stops
                // the read and the caller gets the exception instead of a value.
                this.InvokeBeforeProperty("AcceptButton", "get");
                // The base value is captured first so that After can be raised between the read
                // and the return; the caller receives this captured value even if an After handler
                // changes the property.
                System.Windows.Forms.IButtonControl retval = base.AcceptButton;
                this.InvokeAfterProperty("AcceptButton", "get");
                return retval;
            }
            set
            {
                // Raising Before first means handlers still see the old value in place; After
                // handlers see the value the base setter kept.
                this.InvokeBeforeProperty("AcceptButton","set");
				// If the base setter throws, the exception propagates and the After notification
				// is never raised, so handlers must not assume every Before is paired with an
				// After.
				base.AcceptButton = value;
				this.InvokeAfterProperty("AcceptButton","set");
            }
        }

        /// <summary>
        /// One of several accessibility strings the form exposes to accessibility clients; the
        /// wrapper neither checks nor changes the text, including null.
        /// </summary>
        public virtual string AccessibleDefaultActionDescription
        {
            get
            {
                this.InvokeBeforeProperty("AccessibleDefaultActionDescription", "get");
                String retval = base.AccessibleDefaultActionDescription;
                this.InvokeAfterProperty("AccessibleDefaultActionDescription", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AccessibleDefaultActionDescription","set");
				base.AccessibleDefaultActionDescription = value;
				this.InvokeAfterProperty("AccessibleDefaultActionDescription","set");
            }
        }

        public virtual string AccessibleDescription
        {
            get
            {
                this.InvokeBeforeProperty("AccessibleDescription", "get");
                String retval = base.AccessibleDescription;
                this.InvokeAfterProperty("AccessibleDescription", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AccessibleDescription","set");
				base.AccessibleDescription = value;
				this.InvokeAfterProperty("AccessibleDescription","set");
            }
        }

        /// <summary>
        /// The name reported to accessibility clients, separate from the Name property used to
        /// identify the control in code.
        /// </summary>
        public virtual string AccessibleName
        {
            get
            {
                this.InvokeBeforeProperty("AccessibleName", "get");
                String retval = base.AccessibleName;
                this.InvokeAfterProperty("AccessibleName", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AccessibleName","set");
				base.AccessibleName = value;
				this.InvokeAfterProperty("AccessibleName","set");
            }
        }

        /// <summary>
        /// The AccessibleRole enum value tells accessibility clients what kind of element the form
        /// is; set and get both pass the enum through untouched.
        /// </summary>
        public virtual System.Windows.Forms.AccessibleRole AccessibleRole
        {
            get
            {
                this.InvokeBeforeProperty("AccessibleRole", "get");
                System.Windows.Forms.AccessibleRole retval = base.AccessibleRole;
                this.InvokeAfterProperty("AccessibleRole", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AccessibleRole","set");
				base.AccessibleRole = value;
				this.InvokeAfterProperty("AccessibleRole","set");
            }
        }

        /// <summary>
        /// The base may reject a control that is not inside this form; when its setter throws, only
        /// the Before notification has been raised.
        /// </summary>
        public virtual System.Windows.Forms.Control ActiveControl
        {
            get
            {
                this.InvokeBeforeProperty("ActiveControl", "get");
                System.Windows.Forms.Control retval = base.ActiveControl;
                this.InvokeAfterProperty("ActiveControl", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ActiveControl","set");
				base.ActiveControl = value;
				this.InvokeAfterProperty("ActiveControl","set");
            }
        }

        /// <summary>
        /// Read-only; the base yields null when no MDI child is active or the form is not an MDI
        /// container, and the wrapper returns that null as is.
        /// </summary>
        public virtual System.Windows.Forms.Form ActiveMdiChild
        {
            get
            {
                this.InvokeBeforeProperty("ActiveMdiChild", "get");
                System.Windows.Forms.Form retval = base.ActiveMdiChild;
                this.InvokeAfterProperty("ActiveMdiChild", "get");
                return retval;
            }
        }

        /// <summary>
        /// When true the form accepts drag-and-drop data; the drag itself raises no events here,
        /// only reading or writing this flag.
        /// </summary>
        public virtual bool AllowDrop
        {
            get
            {
                this.InvokeBeforeProperty("AllowDrop", "get");
                Boolean retval = base.AllowDrop;
                this.InvokeAfterProperty("AllowDrop", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AllowDrop","set");
				base.AllowDrop = value;
				this.InvokeAfterProperty("AllowDrop","set");
            }
        }

        /// <summary>
        /// Must be true for Opacity and TransparencyKey to have a visible effect; setting it
        /// changes the window style through the base.
        /// </summary>
        public virtual bool AllowTransparency
        {
            get
            {
                this.InvokeBeforeProperty("AllowTransparency", "get");
                Boolean retval = base.AllowTransparency;
                this.InvokeAfterProperty("AllowTransparency", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AllowTransparency","set");
				base.AllowTransparency = value;
				this.InvokeAfterProperty("AllowTransparency","set");
            }
        }

        /// <summary>
        /// Anchor describes which edges stay at a fixed distance from a parent's edges, so it
        /// matters only when the form is hosted as a child.
        /// </summary>
        public virtual System.Windows.Forms.AnchorStyles Anchor
        {
            get
            {
                this.InvokeBeforeProperty("Anchor", "get");
                System.Windows.Forms.AnchorStyles retval = base.Anchor;
                this.InvokeAfterProperty("Anchor", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Anchor","set");
				base.Anchor = value;
				this.InvokeAfterProperty("Anchor","set");
            }
        }

        /// <summary>
        /// Declared override, so framework code reaching this member through virtual dispatch on a
        /// Form reference also raises these events.
        /// </summary>
        public override System.Drawing.Size AutoScaleBaseSize
        {
            get
            {
                this.InvokeBeforeProperty("AutoScaleBaseSize", "get");
                System.Drawing.Size retval = base.AutoScaleBaseSize;
                this.InvokeAfterProperty("AutoScaleBaseSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScaleBaseSize","set");
				base.AutoScaleBaseSize = value;
				this.InvokeAfterProperty("AutoScaleBaseSize","set");
            }
        }

        /// <summary>
        /// The scale factor the base applies is CurrentAutoScaleDimensions divided by this value:
        /// designed at 6 by 13 and now measured at 8 by 16, widths grow by about 1.33 and heights
        /// by about 1.23.
        /// </summary>
        public virtual System.Drawing.SizeF AutoScaleDimensions
        {
            get
            {
                this.InvokeBeforeProperty("AutoScaleDimensions", "get");
                System.Drawing.SizeF retval = base.AutoScaleDimensions;
                this.InvokeAfterProperty("AutoScaleDimensions", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScaleDimensions","set");
				base.AutoScaleDimensions = value;
				this.InvokeAfterProperty("AutoScaleDimensions","set");
            }
        }

        /// <summary>
        /// Chooses what CurrentAutoScaleDimensions is measured against, such as font or DPI; None
        /// disables automatic scaling.
        /// </summary>
        public virtual System.Windows.Forms.AutoScaleMode AutoScaleMode
        {
            get
            {
                this.InvokeBeforeProperty("AutoScaleMode", "get");
                System.Windows.Forms.AutoScaleMode retval = base.AutoScaleMode;
                this.InvokeAfterProperty("AutoScaleMode", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScaleMode","set");
				base.AutoScaleMode = value;
				this.InvokeAfterProperty("AutoScaleMode","set");
            }
        }

        /// <summary>
        /// An override, so the base's own virtual reads of AutoScroll also pass through here and
        /// can raise events at times the caller did not directly choose.
        /// </summary>
        public override bool AutoScroll
        {
            get
            {
                this.InvokeBeforeProperty("AutoScroll", "get");
                Boolean retval = base.AutoScroll;
                this.InvokeAfterProperty("AutoScroll", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScroll","set");
				base.AutoScroll = value;
				this.InvokeAfterProperty("AutoScroll","set");
            }
        }

        /// <summary>
        /// Extra space kept around child controls when auto-scrolling computes the scrollable area.
        /// </summary>
        public virtual System.Drawing.Size AutoScrollMargin
        {
            get
            {
                this.InvokeBeforeProperty("AutoScrollMargin", "get");
                System.Drawing.Size retval = base.AutoScrollMargin;
                this.InvokeAfterProperty("AutoScrollMargin", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScrollMargin","set");
				base.AutoScrollMargin = value;
				this.InvokeAfterProperty("AutoScrollMargin","set");
            }
        }

        /// <summary>
        /// The minimum logical size below which scroll bars appear when AutoScroll is on.
        /// </summary>
        public virtual System.Drawing.Size AutoScrollMinSize
        {
            get
            {
                this.InvokeBeforeProperty("AutoScrollMinSize", "get");
                System.Drawing.Size retval = base.AutoScrollMinSize;
                this.InvokeAfterProperty("AutoScrollMinSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScrollMinSize","set");
				base.AutoScrollMinSize = value;
				this.InvokeAfterProperty("AutoScrollMinSize","set");
            }
        }

        public virtual System.Drawing.Point AutoScrollOffset
        {
            get
            {
                this.InvokeBeforeProperty("AutoScrollOffset", "get");
                System.Drawing.Point retval = base.AutoScrollOffset;
                this.InvokeAfterProperty("AutoScrollOffset", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScrollOffset","set");
				base.AutoScrollOffset = value;
				this.InvokeAfterProperty("AutoScrollOffset","set");
            }
        }

        /// <summary>
        /// The base reports the position as negative offsets from the origin once the view has
        /// scrolled, while a setter takes positive values; the wrapper does not convert between the
        /// two.
        /// </summary>
        public virtual System.Drawing.Point AutoScrollPosition
        {
            get
            {
                this.InvokeBeforeProperty("AutoScrollPosition", "get");
                System.Drawing.Point retval = base.AutoScrollPosition;
                this.InvokeAfterProperty("AutoScrollPosition", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoScrollPosition","set");
				base.AutoScrollPosition = value;
				this.InvokeAfterProperty("AutoScrollPosition","set");
            }
        }

        /// <summary>
        /// An override, so layout code in the base that reads AutoSize through virtual dispatch
        /// also raises these events.
        /// </summary>
        public override bool AutoSize
        {
            get
            {
                this.InvokeBeforeProperty("AutoSize", "get");
                Boolean retval = base.AutoSize;
                this.InvokeAfterProperty("AutoSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoSize","set");
				base.AutoSize = value;
				this.InvokeAfterProperty("AutoSize","set");
            }
        }

        /// <summary>
        /// Decides whether an auto-sized form may only grow or may also shrink; it has an effect
        /// only when AutoSize is true.
        /// </summary>
        public virtual System.Windows.Forms.AutoSizeMode AutoSizeMode
        {
            get
            {
                this.InvokeBeforeProperty("AutoSizeMode", "get");
                System.Windows.Forms.AutoSizeMode retval = base.AutoSizeMode;
                this.InvokeAfterProperty("AutoSizeMode", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoSizeMode","set");
				base.AutoSizeMode = value;
				this.InvokeAfterProperty("AutoSizeMode","set");
            }
        }

        /// <summary>
        /// Controls whether focus changes trigger validation; as an override it is reached through
        /// Form references too.
        /// </summary>
        public override System.Windows.Forms.AutoValidate AutoValidate
        {
            get
            {
                this.InvokeBeforeProperty("AutoValidate", "get");
                System.Windows.Forms.AutoValidate retval = base.AutoValidate;
                this.InvokeAfterProperty("AutoValidate", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("AutoValidate","set");
				base.AutoValidate = value;
				this.InvokeAfterProperty("AutoValidate","set");
            }
        }

        /// <summary>
        /// An override: any base code that reads BackColor through virtual dispatch raises both
        /// events, so handlers may see many get notifications per user action.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get
            {
                this.InvokeBeforeProperty("BackColor", "get");
                System.Drawing.Color retval = base.BackColor;
                this.InvokeAfterProperty("BackColor", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("BackColor","set");
				base.BackColor = value;
				this.InvokeAfterProperty("BackColor","set");
            }
        }

        /// <summary>
        /// The same Image reference is handed to and returned from the base; the wrapper does not
        /// dispose the previous image when a new one is assigned.
        /// </summary>
        public virtual System.Drawing.Image BackgroundImage
        {
            get
            {
                this.InvokeBeforeProperty("BackgroundImage", "get");
                System.Drawing.Image retval = base.BackgroundImage;
                this.InvokeAfterProperty("BackgroundImage", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("BackgroundImage","set");
				base.BackgroundImage = value;
				this.InvokeAfterProperty("BackgroundImage","set");
            }
        }

        /// <summary>
        /// Chooses tiling, centring, stretching or zooming for BackgroundImage; it has no effect
        /// while that image is null.
        /// </summary>
        public virtual System.Windows.Forms.ImageLayout BackgroundImageLayout
        {
            get
            {
                this.InvokeBeforeProperty("BackgroundImageLayout", "get");
                System.Windows.Forms.ImageLayout retval = base.BackgroundImageLayout;
                this.InvokeAfterProperty("BackgroundImageLayout", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("BackgroundImageLayout","set");
				base.BackgroundImageLayout = value;
				this.InvokeAfterProperty("BackgroundImageLayout","set");
            }
        }

        /// <summary>
        /// Ties the form's data-bound controls to currency managers; replacing it affects every
        /// binding below the form.
        /// </summary>
        public virtual System.Windows.Forms.BindingContext BindingContext
        {
            get
            {
                this.InvokeBeforeProperty("BindingContext", "get");
                System.Windows.Forms.BindingContext retval = base.BindingContext;
                this.InvokeAfterProperty("BindingContext", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("BindingContext","set");
				base.BindingContext = value;
				this.InvokeAfterProperty("BindingContext","set");
            }
        }

        /// <summary>
        /// Read-only and derived by the base as Top plus Height: Top 100 with Height 300 gives 400.
        /// The base computes it from its own fields, so no Top or Height events are raised.
        /// </summary>
        public virtual int Bottom
        {
            get
            {
                this.InvokeBeforeProperty("Bottom", "get");
                Int32 retval = base.Bottom;
                this.InvokeAfterProperty("Bottom", "get");
                return retval;
            }
        }

        /// <summary>
        /// Location and size in one value: bounds (10, 20, 300, 200) place the right edge at 310
        /// and the bottom at 220. Setting it raises only Bounds events, never Location or Size
        /// ones.
        /// </summary>
        public virtual System.Drawing.Rectangle Bounds
        {
            get
            {
                this.InvokeBeforeProperty("Bounds", "get");
                System.Drawing.Rectangle retval = base.Bounds;
                this.InvokeAfterProperty("Bounds", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Bounds","set");
				base.Bounds = value;
				this.InvokeAfterProperty("Bounds","set");
            }
        }

        /// <summary>
        /// The button clicked when Escape is pressed; on a modal form it typically supplies the
        /// DialogResult that ends ShowDialog.
        /// </summary>
        public virtual System.Windows.Forms.IButtonControl CancelButton
        {
            get
            {
                this.InvokeBeforeProperty("CancelButton", "get");
                System.Windows.Forms.IButtonControl retval = base.CancelButton;
                this.InvokeAfterProperty("CancelButton", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("CancelButton","set");
				base.CancelButton = value;
				this.InvokeAfterProperty("CancelButton","set");
            }
        }

        /// <summary>
        /// True only when the form's window can receive focus, which requires a created handle and
        /// a visible, enabled form.
        /// </summary>
        public virtual bool CanFocus
        {
            get
            {
                this.InvokeBeforeProperty("CanFocus", "get");
                Boolean retval = base.CanFocus;
                this.InvokeAfterProperty("CanFocus", "get");
                return retval;
            }
        }

        public virtual bool CanSelect
        {
            get
            {
                this.InvokeBeforeProperty("CanSelect", "get");
                Boolean retval = base.CanSelect;
                this.InvokeAfterProperty("CanSelect", "get");
                return retval;
            }
        }

        /// <summary>
        /// When true the form receives mouse input even outside its bounds; reading and writing
        /// both go through the base window-capture logic.
        /// </summary>
        public virtual bool Capture
        {
            get
            {
                this.InvokeBeforeProperty("Capture", "get");
                Boolean retval = base.Capture;
                this.InvokeAfterProperty("Capture", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Capture","set");
				base.Capture = value;
				this.InvokeAfterProperty("Capture","set");
            }
        }

        /// <summary>
        /// Determines whether focus entering this form triggers validation of the control losing
        /// focus.
        /// </summary>
        public virtual bool CausesValidation
        {
            get
            {
                this.InvokeBeforeProperty("CausesValidation", "get");
                Boolean retval = base.CausesValidation;
                this.InvokeAfterProperty("CausesValidation", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("CausesValidation","set");
				base.CausesValidation = value;
				this.InvokeAfterProperty("CausesValidation","set");
            }
        }

        /// <summary>
        /// Read-only; the base gives a rectangle at (0, 0) whose size equals ClientSize, so it
        /// always describes the area inside borders and title bar.
        /// </summary>
        public virtual System.Drawing.Rectangle ClientRectangle
        {
            get
            {
                this.InvokeBeforeProperty("ClientRectangle", "get");
                System.Drawing.Rectangle retval = base.ClientRectangle;
                this.InvokeAfterProperty("ClientRectangle", "get");
                return retval;
            }
        }

        /// <summary>
        /// Size of the area inside borders and caption: a 400 by 300 form with 8-pixel side borders
        /// and a 30-pixel caption area has a client width of 384.
        /// </summary>
        public virtual System.Drawing.Size ClientSize
        {
            get
            {
                this.InvokeBeforeProperty("ClientSize", "get");
                System.Drawing.Size retval = base.ClientSize;
                this.InvokeAfterProperty("ClientSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ClientSize","set");
				base.ClientSize = value;
				this.InvokeAfterProperty("ClientSize","set");
            }
        }

        /// <summary>
        /// Read-only text the base takes from the application's assembly information rather than
        /// from the form itself.
        /// </summary>
        public virtual string CompanyName
        {
            get
            {
                this.InvokeBeforeProperty("CompanyName", "get");
                String retval = base.CompanyName;
                this.InvokeAfterProperty("CompanyName", "get");
                return retval;
            }
        }

        /// <summary>
        /// The container the form is sited in; null when the form was created outside any component
        /// container.
        /// </summary>
        public virtual System.ComponentModel.IContainer Container
        {
            get
            {
                this.InvokeBeforeProperty("Container", "get");
                System.ComponentModel.IContainer retval = base.Container;
                this.InvokeAfterProperty("Container", "get");
                return retval;
            }
        }

        public virtual bool ContainsFocus
        {
            get
            {
                this.InvokeBeforeProperty("ContainsFocus", "get");
                Boolean retval = base.ContainsFocus;
                this.InvokeAfterProperty("ContainsFocus", "get");
                return retval;
            }
        }

        /// <summary>
        /// The older context menu type; it and ContextMenuStrip are separate properties, and
        /// setting one does not raise events for the other.
        /// </summary>
        public virtual System.Windows.Forms.ContextMenu ContextMenu
        {
            get
            {
                this.InvokeBeforeProperty("ContextMenu", "get");
                System.Windows.Forms.ContextMenu retval = base.ContextMenu;
                this.InvokeAfterProperty("ContextMenu", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ContextMenu","set");
				base.ContextMenu = value;
				this.InvokeAfterProperty("ContextMenu","set");
            }
        }

        public virtual System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get
            {
                this.InvokeBeforeProperty("ContextMenuStrip", "get");
                System.Windows.Forms.ContextMenuStrip retval = base.ContextMenuStrip;
                this.InvokeAfterProperty("ContextMenuStrip", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ContextMenuStrip","set");
				base.ContextMenuStrip = value;
				this.InvokeAfterProperty("ContextMenuStrip","set");
            }
        }

        /// <summary>
        /// When false the caption shows no system menu, and the minimize, maximize and close
        /// buttons disappear with it.
        /// </summary>
        public virtual bool ControlBox
        {
            get
            {
                this.InvokeBeforeProperty("ControlBox", "get");
                Boolean retval = base.ControlBox;
                this.InvokeAfterProperty("ControlBox", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ControlBox","set");
				base.ControlBox = value;
				this.InvokeAfterProperty("ControlBox","set");
            }
        }

        /// <summary>
        /// Only fetching the collection is reported; adding or removing controls through the
        /// returned collection raises no events from this class.
        /// </summary>
        public virtual System.Windows.Forms.Control.ControlCollection Controls
        {
            get
            {
                this.InvokeBeforeProperty("Controls", "get");
                System.Windows.Forms.Control.ControlCollection retval = base.Controls;
                this.InvokeAfterProperty("Controls", "get");
                return retval;
            }
        }

        /// <summary>
        /// True once the base has finished creating the control; it reads state without forcing
        /// creation.
        /// </summary>
        public virtual bool Created
        {
            get
            {
                this.InvokeBeforeProperty("Created", "get");
                Boolean retval = base.Created;
                this.InvokeAfterProperty("Created", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only value the base measures for the current mode; compared with
        /// AutoScaleDimensions it yields the scale factor used by PerformAutoScale.
        /// </summary>
        public virtual System.Drawing.SizeF CurrentAutoScaleDimensions
        {
            get
            {
                this.InvokeBeforeProperty("CurrentAutoScaleDimensions", "get");
                System.Drawing.SizeF retval = base.CurrentAutoScaleDimensions;
                this.InvokeAfterProperty("CurrentAutoScaleDimensions", "get");
                return retval;
            }
        }

        /// <summary>
        /// Setting it changes the pointer over the form; UseWaitCursor, when true, overrides what
        /// is shown without changing this value.
        /// </summary>
        public virtual System.Windows.Forms.Cursor Cursor
        {
            get
            {
                this.InvokeBeforeProperty("Cursor", "get");
                System.Windows.Forms.Cursor retval = base.Cursor;
                this.InvokeAfterProperty("Cursor", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Cursor","set");
				base.Cursor = value;
				this.InvokeAfterProperty("Cursor","set");
            }
        }

        /// <summary>
        /// Fetching the bindings collection is reported, but adding or removing bindings through it
        /// is not.
        /// </summary>
        public virtual System.Windows.Forms.ControlBindingsCollection DataBindings
        {
            get
            {
                this.InvokeBeforeProperty("DataBindings", "get");
                System.Windows.Forms.ControlBindingsCollection retval = base.DataBindings;
                this.InvokeAfterProperty("DataBindings", "get");
                return retval;
            }
        }

        /// <summary>
        /// Expressed in working-area coordinates, which leave out docked desktop toolbars, unlike
        /// Bounds which uses screen coordinates.
        /// </summary>
        public virtual System.Drawing.Rectangle DesktopBounds
        {
            get
            {
                this.InvokeBeforeProperty("DesktopBounds", "get");
                System.Drawing.Rectangle retval = base.DesktopBounds;
                this.InvokeAfterProperty("DesktopBounds", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("DesktopBounds","set");
				base.DesktopBounds = value;
				this.InvokeAfterProperty("DesktopBounds","set");
            }
        }

        public virtual System.Drawing.Point DesktopLocation
        {
            get
            {
                this.InvokeBeforeProperty("DesktopLocation", "get");
                System.Drawing.Point retval = base.DesktopLocation;
                this.InvokeAfterProperty("DesktopLocation", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("DesktopLocation","set");
				base.DesktopLocation = value;
				this.InvokeAfterProperty("DesktopLocation","set");
            }
        }

        /// <summary>
        /// On a form shown with ShowDialog, assigning any value other than None ends the modal
        /// loop, so this setter's After event can arrive while the dialog is closing.
        /// </summary>
        public virtual System.Windows.Forms.DialogResult DialogResult
        {
            get
            {
                this.InvokeBeforeProperty("DialogResult", "get");
                System.Windows.Forms.DialogResult retval = base.DialogResult;
                this.InvokeAfterProperty("DialogResult", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("DialogResult","set");
				base.DialogResult = value;
				this.InvokeAfterProperty("DialogResult","set");
            }
        }

        /// <summary>
        /// The area child controls are laid out in; with AutoScroll on it can be larger than the
        /// client area and offset by the scroll position.
        /// </summary>
        public virtual System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                this.InvokeBeforeProperty("DisplayRectangle", "get");
                System.Drawing.Rectangle retval = base.DisplayRectangle;
                this.InvokeAfterProperty("DisplayRectangle", "get");
                return retval;
            }
        }

        /// <summary>
        /// True while the base disposal is running; it can be read during disposal without raising
        /// an error.
        /// </summary>
        public virtual bool Disposing
        {
            get
            {
                this.InvokeBeforeProperty("Disposing", "get");
                Boolean retval = base.Disposing;
                this.InvokeAfterProperty("Disposing", "get");
                return retval;
            }
        }

        /// <summary>
        /// Dock fills or pins the form to a parent's edge when it is hosted as a child; the base
        /// applies it during the next layout.
        /// </summary>
        public virtual System.Windows.Forms.DockStyle Dock
        {
            get
            {
                this.InvokeBeforeProperty("Dock", "get");
                System.Windows.Forms.DockStyle retval = base.Dock;
                this.InvokeAfterProperty("Dock", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Dock","set");
				base.Dock = value;
				this.InvokeAfterProperty("Dock","set");
            }
        }

        /// <summary>
        /// Read-only here; the returned object is changed directly, so padding edits through it
        /// raise no events.
        /// </summary>
        public virtual System.Windows.Forms.ScrollableControl.DockPaddingEdges DockPadding
        {
            get
            {
                this.InvokeBeforeProperty("DockPadding", "get");
                System.Windows.Forms.ScrollableControl.DockPaddingEdges retval = base.DockPadding;
                this.InvokeAfterProperty("DockPadding", "get");
                return retval;
            }
        }

        /// <summary>
        /// A disabled form keeps its children from receiving input; the base propagates the effect
        /// without calling these wrappers.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                this.InvokeBeforeProperty("Enabled", "get");
                Boolean retval = base.Enabled;
                this.InvokeAfterProperty("Enabled", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Enabled","set");
				base.Enabled = value;
				this.InvokeAfterProperty("Enabled","set");
            }
        }

        /// <summary>
        /// True only when the form's own window has focus, not when a child control does;
        /// ContainsFocus covers children.
        /// </summary>
        public virtual bool Focused
        {
            get
            {
                this.InvokeBeforeProperty("Focused", "get");
                Boolean retval = base.Focused;
                this.InvokeAfterProperty("Focused", "get");
                return retval;
            }
        }

        /// <summary>
        /// When never set, the base returns an ambient font from the parent or a default; the same
        /// Font reference is passed through in both directions.
        /// </summary>
        public virtual System.Drawing.Font Font
        {
            get
            {
                this.InvokeBeforeProperty("Font", "get");
                System.Drawing.Font retval = base.Font;
                this.InvokeAfterProperty("Font", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Font","set");
				base.Font = value;
				this.InvokeAfterProperty("Font","set");
            }
        }

        public virtual System.Drawing.Color ForeColor
        {
            get
            {
                this.InvokeBeforeProperty("ForeColor", "get");
                System.Drawing.Color retval = base.ForeColor;
                this.InvokeAfterProperty("ForeColor", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ForeColor","set");
				base.ForeColor = value;
				this.InvokeAfterProperty("ForeColor","set");
            }
        }

        /// <summary>
        /// Changing the border style on a visible form can make the base recreate the window
        /// handle, so RecreatingHandle may be true during the set.
        /// </summary>
        public virtual System.Windows.Forms.FormBorderStyle FormBorderStyle
        {
            get
            {
                this.InvokeBeforeProperty("FormBorderStyle", "get");
                System.Windows.Forms.FormBorderStyle retval = base.FormBorderStyle;
                this.InvokeAfterProperty("FormBorderStyle", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("FormBorderStyle","set");
				base.FormBorderStyle = value;
				this.InvokeAfterProperty("FormBorderStyle","set");
            }
        }

        /// <summary>
        /// Reading Handle makes the base create the window if it does not exist yet, so the Before
        /// event fires before creation and After fires once a valid handle exists.
        /// </summary>
        public virtual IntPtr Handle
        {
            get
            {
                this.InvokeBeforeProperty("Handle", "get");
                IntPtr retval = base.Handle;
                this.InvokeAfterProperty("Handle", "get");
                return retval;
            }
        }

        /// <summary>
        /// True when the base Controls collection holds at least one control; it does not create
        /// the collection to answer.
        /// </summary>
        public virtual bool HasChildren
        {
            get
            {
                this.InvokeBeforeProperty("HasChildren", "get");
                Boolean retval = base.HasChildren;
                this.InvokeAfterProperty("HasChildren", "get");
                return retval;
            }
        }

        /// <summary>
        /// Setting Height leaves Top in place, so a form at Top 50 set to height 200 ends at Bottom
        /// 250; no Bounds or Size events are raised.
        /// </summary>
        public virtual int Height
        {
            get
            {
                this.InvokeBeforeProperty("Height", "get");
                Int32 retval = base.Height;
                this.InvokeAfterProperty("Height", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Height","set");
				base.Height = value;
				this.InvokeAfterProperty("Height","set");
            }
        }

        /// <summary>
        /// The base shows the help button only when both MaximizeBox and MinimizeBox are false;
        /// setting this alone may have no visible effect.
        /// </summary>
        public virtual bool HelpButton
        {
            get
            {
                this.InvokeBeforeProperty("HelpButton", "get");
                Boolean retval = base.HelpButton;
                this.InvokeAfterProperty("HelpButton", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("HelpButton","set");
				base.HelpButton = value;
				this.InvokeAfterProperty("HelpButton","set");
            }
        }

        /// <summary>
        /// Returns the horizontal scroll settings object; changes made through it go to the base
        /// directly and are not reported.
        /// </summary>
        public virtual System.Windows.Forms.HScrollProperties HorizontalScroll
        {
            get
            {
                this.InvokeBeforeProperty("HorizontalScroll", "get");
                System.Windows.Forms.HScrollProperties retval = base.HorizontalScroll;
                this.InvokeAfterProperty("HorizontalScroll", "get");
                return retval;
            }
        }

        /// <summary>
        /// The same Icon reference is passed to the base; ShowIcon decides whether it appears in
        /// the caption.
        /// </summary>
        public virtual System.Drawing.Icon Icon
        {
            get
            {
                this.InvokeBeforeProperty("Icon", "get");
                System.Drawing.Icon retval = base.Icon;
                this.InvokeAfterProperty("Icon", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Icon","set");
				base.Icon = value;
				this.InvokeAfterProperty("Icon","set");
            }
        }

        /// <summary>
        /// The input method editor mode; ResetImeMode further down restores the default through its
        /// own wrapper.
        /// </summary>
        public virtual System.Windows.Forms.ImeMode ImeMode
        {
            get
            {
                this.InvokeBeforeProperty("ImeMode", "get");
                System.Windows.Forms.ImeMode retval = base.ImeMode;
                this.InvokeAfterProperty("ImeMode", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ImeMode","set");
				base.ImeMode = value;
				this.InvokeAfterProperty("ImeMode","set");
            }
        }

        /// <summary>
        /// Can be read from any thread, and the notifications are raised on that calling thread, so
        /// handlers must not touch the UI directly.
        /// </summary>
        public virtual bool InvokeRequired
        {
            get
            {
                this.InvokeBeforeProperty("InvokeRequired", "get");
                Boolean retval = base.InvokeRequired;
                this.InvokeAfterProperty("InvokeRequired", "get");
                return retval;
            }
        }

        /// <summary>
        /// Marks whether the form is visible to accessibility clients; the accessibility strings
        /// above are separate.
        /// </summary>
        public virtual bool IsAccessible
        {
            get
            {
                this.InvokeBeforeProperty("IsAccessible", "get");
                Boolean retval = base.IsAccessible;
                this.InvokeAfterProperty("IsAccessible", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("IsAccessible","set");
				base.IsAccessible = value;
				this.InvokeAfterProperty("IsAccessible","set");
            }
        }

        /// <summary>
        /// Unlike Handle, reading this never creates the window, so it can be used to check state
        /// first.
        /// </summary>
        public virtual bool IsHandleCreated
        {
            get
            {
                this.InvokeBeforeProperty("IsHandleCreated", "get");
                Boolean retval = base.IsHandleCreated;
                this.InvokeAfterProperty("IsHandleCreated", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only; true when MdiParent is set, in which case the form lives inside another
        /// form's client area.
        /// </summary>
        public virtual bool IsMdiChild
        {
            get
            {
                this.InvokeBeforeProperty("IsMdiChild", "get");
                Boolean retval = base.IsMdiChild;
                this.InvokeAfterProperty("IsMdiChild", "get");
                return retval;
            }
        }

        /// <summary>
        /// Must be true on a form before other forms can name it as their MdiParent.
        /// </summary>
        public virtual bool IsMdiContainer
        {
            get
            {
                this.InvokeBeforeProperty("IsMdiContainer", "get");
                Boolean retval = base.IsMdiContainer;
                this.InvokeAfterProperty("IsMdiContainer", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("IsMdiContainer","set");
				base.IsMdiContainer = value;
				this.InvokeAfterProperty("IsMdiContainer","set");
            }
        }

        /// <summary>
        /// True when the window uses mirrored right-to-left layout, which follows from RightToLeft
        /// and RightToLeftLayout.
        /// </summary>
        public virtual bool IsMirrored
        {
            get
            {
                this.InvokeBeforeProperty("IsMirrored", "get");
                Boolean retval = base.IsMirrored;
                this.InvokeAfterProperty("IsMirrored", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only flag from the base reporting whether the window runs with restricted
        /// permissions.
        /// </summary>
        public virtual bool IsRestrictedWindow
        {
            get
            {
                this.InvokeBeforeProperty("IsRestrictedWindow", "get");
                Boolean retval = base.IsRestrictedWindow;
                this.InvokeAfterProperty("IsRestrictedWindow", "get");
                return retval;
            }
        }

        /// <summary>
        /// When true the form receives key events before the focused child does, letting form-level
        /// handlers see every key press.
        /// </summary>
        public virtual bool KeyPreview
        {
            get
            {
                this.InvokeBeforeProperty("KeyPreview", "get");
                Boolean retval = base.KeyPreview;
                this.InvokeAfterProperty("KeyPreview", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("KeyPreview","set");
				base.KeyPreview = value;
				this.InvokeAfterProperty("KeyPreview","set");
            }
        }

        /// <summary>
        /// Returns the engine the base uses to arrange children; layout runs through it without
        /// reaching these wrappers.
        /// </summary>
        public virtual System.Windows.Forms.Layout.LayoutEngine LayoutEngine
        {
            get
            {
                this.InvokeBeforeProperty("LayoutEngine", "get");
                System.Windows.Forms.Layout.LayoutEngine retval = base.LayoutEngine;
                this.InvokeAfterProperty("LayoutEngine", "get");
                return retval;
            }
        }

        /// <summary>
        /// Setting Left moves the form horizontally and keeps its width, so Right shifts by the
        /// same amount: Left 50 with Width 200 gives Right 250.
        /// </summary>
        public virtual int Left
        {
            get
            {
                this.InvokeBeforeProperty("Left", "get");
                Int32 retval = base.Left;
                this.InvokeAfterProperty("Left", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Left","set");
				base.Left = value;
				this.InvokeAfterProperty("Left","set");
            }
        }

        /// <summary>
        /// The top-left corner in screen coordinates for a top-level form, or in parent client
        /// coordinates when hosted.
        /// </summary>
        public virtual System.Drawing.Point Location
        {
            get
            {
                this.InvokeBeforeProperty("Location", "get");
                System.Drawing.Point retval = base.Location;
                this.InvokeAfterProperty("Location", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Location","set");
				base.Location = value;
				this.InvokeAfterProperty("Location","set");
            }
        }

        /// <summary>
        /// The strip the form treats as its main menu for merging and keyboard handling; it need
        /// not be the only strip on the form.
        /// </summary>
        public virtual System.Windows.Forms.MenuStrip MainMenuStrip
        {
            get
            {
                this.InvokeBeforeProperty("MainMenuStrip", "get");
                System.Windows.Forms.MenuStrip retval = base.MainMenuStrip;
                this.InvokeAfterProperty("MainMenuStrip", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MainMenuStrip","set");
				base.MainMenuStrip = value;
				this.InvokeAfterProperty("MainMenuStrip","set");
            }
        }

        /// <summary>
        /// Space kept around the form when a parent lays it out; it is ignored for a top-level
        /// window.
        /// </summary>
        public virtual System.Windows.Forms.Padding Margin
        {
            get
            {
                this.InvokeBeforeProperty("Margin", "get");
                System.Windows.Forms.Padding retval = base.Margin;
                this.InvokeAfterProperty("Margin", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Margin","set");
				base.Margin = value;
				this.InvokeAfterProperty("Margin","set");
            }
        }

        /// <summary>
        /// Turns the maximize caption button on or off; it also influences whether HelpButton can
        /// appear.
        /// </summary>
        public virtual bool MaximizeBox
        {
            get
            {
                this.InvokeBeforeProperty("MaximizeBox", "get");
                Boolean retval = base.MaximizeBox;
                this.InvokeAfterProperty("MaximizeBox", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MaximizeBox","set");
				base.MaximizeBox = value;
				this.InvokeAfterProperty("MaximizeBox","set");
            }
        }

        /// <summary>
        /// An override, so base sizing code reaching it virtually raises these events; the base
        /// treats an empty size as no limit.
        /// </summary>
        public override System.Drawing.Size MaximumSize
        {
            get
            {
                this.InvokeBeforeProperty("MaximumSize", "get");
                System.Drawing.Size retval = base.MaximumSize;
                this.InvokeAfterProperty("MaximumSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MaximumSize","set");
				base.MaximumSize = value;
				this.InvokeAfterProperty("MaximumSize","set");
            }
        }

        /// <summary>
        /// Read-only list of forms whose MdiParent is this form; empty when it is not an MDI
        /// container.
        /// </summary>
        public virtual System.Windows.Forms.Form[] MdiChildren
        {
            get
            {
                this.InvokeBeforeProperty("MdiChildren", "get");
                System.Windows.Forms.Form[] retval = base.MdiChildren;
                this.InvokeAfterProperty("MdiChildren", "get");
                return retval;
            }
        }

        /// <summary>
        /// The base requires the new parent's IsMdiContainer to be true; when it rejects the value
        /// and throws, After is not raised.
        /// </summary>
        public virtual System.Windows.Forms.Form MdiParent
        {
            get
            {
                this.InvokeBeforeProperty("MdiParent", "get");
                System.Windows.Forms.Form retval = base.MdiParent;
                this.InvokeAfterProperty("MdiParent", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MdiParent","set");
				base.MdiParent = value;
				this.InvokeAfterProperty("MdiParent","set");
            }
        }

        /// <summary>
        /// The older main menu type, separate from MainMenuStrip.
        /// </summary>
        public virtual System.Windows.Forms.MainMenu Menu
        {
            get
            {
                this.InvokeBeforeProperty("Menu", "get");
                System.Windows.Forms.MainMenu retval = base.Menu;
                this.InvokeAfterProperty("Menu", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Menu","set");
				base.Menu = value;
				this.InvokeAfterProperty("Menu","set");
            }
        }

        /// <summary>
        /// Read-only menu combining an MDI parent's menu with its active child's menu.
        /// </summary>
        public virtual System.Windows.Forms.MainMenu MergedMenu
        {
            get
            {
                this.InvokeBeforeProperty("MergedMenu", "get");
                System.Windows.Forms.MainMenu retval = base.MergedMenu;
                this.InvokeAfterProperty("MergedMenu", "get");
                return retval;
            }
        }

        /// <summary>
        /// Turns the minimize caption button on or off; together with MaximizeBox it affects
        /// whether HelpButton can appear.
        /// </summary>
        public virtual bool MinimizeBox
        {
            get
            {
                this.InvokeBeforeProperty("MinimizeBox", "get");
                Boolean retval = base.MinimizeBox;
                this.InvokeAfterProperty("MinimizeBox", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MinimizeBox","set");
				base.MinimizeBox = value;
				this.InvokeAfterProperty("MinimizeBox","set");
            }
        }

        /// <summary>
        /// An override, so reads from inside the base during sizing also pass through; an empty
        /// size means no lower bound.
        /// </summary>
        public override System.Drawing.Size MinimumSize
        {
            get
            {
                this.InvokeBeforeProperty("MinimumSize", "get");
                System.Drawing.Size retval = base.MinimumSize;
                this.InvokeAfterProperty("MinimumSize", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("MinimumSize","set");
				base.MinimumSize = value;
				this.InvokeAfterProperty("MinimumSize","set");
            }
        }

        /// <summary>
        /// True while the form is being shown by ShowDialog; it reflects how the form was shown,
        /// not any setting.
        /// </summary>
        public virtual bool Modal
        {
            get
            {
                this.InvokeBeforeProperty("Modal", "get");
                Boolean retval = base.Modal;
                this.InvokeAfterProperty("Modal", "get");
                return retval;
            }
        }

        /// <summary>
        /// The identifier used to find the form in code, independent of the caption in Text.
        /// </summary>
        public virtual string Name
        {
            get
            {
                this.InvokeBeforeProperty("Name", "get");
                String retval = base.Name;
                this.InvokeAfterProperty("Name", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Name","set");
				base.Name = value;
				this.InvokeAfterProperty("Name","set");
            }
        }

        /// <summary>
        /// A value from 0 to 1 where 1 is fully opaque and 0.5 lets half the background show
        /// through; the wrapper passes any double through unchanged.
        /// </summary>
        public virtual double Opacity
        {
            get
            {
                this.InvokeBeforeProperty("Opacity", "get");
                Double retval = base.Opacity;
                this.InvokeAfterProperty("Opacity", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Opacity","set");
				base.Opacity = value;
				this.InvokeAfterProperty("Opacity","set");
            }
        }

        /// <summary>
        /// Read-only array of forms whose Owner is this form, as maintained by AddOwnedForm and
        /// RemoveOwnedForm.
        /// </summary>
        public virtual System.Windows.Forms.Form[] OwnedForms
        {
            get
            {
                this.InvokeBeforeProperty("OwnedForms", "get");
                System.Windows.Forms.Form[] retval = base.OwnedForms;
                this.InvokeAfterProperty("OwnedForms", "get");
                return retval;
            }
        }

        /// <summary>
        /// Setting Owner changes the other form's list of owned forms inside the base without
        /// calling AddOwnedForm or RemoveOwnedForm on this class.
        /// </summary>
        public virtual System.Windows.Forms.Form Owner
        {
            get
            {
                this.InvokeBeforeProperty("Owner", "get");
                System.Windows.Forms.Form retval = base.Owner;
                this.InvokeAfterProperty("Owner", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Owner","set");
				base.Owner = value;
				this.InvokeAfterProperty("Owner","set");
            }
        }

        /// <summary>
        /// Space inside the form's edges that docked and anchored children keep clear of.
        /// </summary>
        public virtual System.Windows.Forms.Padding Padding
        {
            get
            {
                this.InvokeBeforeProperty("Padding", "get");
                System.Windows.Forms.Padding retval = base.Padding;
                this.InvokeAfterProperty("Padding", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Padding","set");
				base.Padding = value;
				this.InvokeAfterProperty("Padding","set");
            }
        }

        /// <summary>
        /// Setting Parent hosts the form inside another control; the base expects TopLevel to be
        /// false first, otherwise it throws and After is not raised.
        /// </summary>
        public virtual System.Windows.Forms.Control Parent
        {
            get
            {
                this.InvokeBeforeProperty("Parent", "get");
                System.Windows.Forms.Control retval = base.Parent;
                this.InvokeAfterProperty("Parent", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Parent","set");
				base.Parent = value;
				this.InvokeAfterProperty("Parent","set");
            }
        }

        /// <summary>
        /// Read-only; the nearest form above this one in the control tree, null for a top-level
        /// form.
        /// </summary>
        public virtual System.Windows.Forms.Form ParentForm
        {
            get
            {
                this.InvokeBeforeProperty("ParentForm", "get");
                System.Windows.Forms.Form retval = base.ParentForm;
                this.InvokeAfterProperty("ParentForm", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only size the base computes for the current contents, as used by AutoSize.
        /// </summary>
        public virtual System.Drawing.Size PreferredSize
        {
            get
            {
                this.InvokeBeforeProperty("PreferredSize", "get");
                System.Drawing.Size retval = base.PreferredSize;
                this.InvokeAfterProperty("PreferredSize", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only text the base takes from the application's assembly information.
        /// </summary>
        public virtual string ProductName
        {
            get
            {
                this.InvokeBeforeProperty("ProductName", "get");
                String retval = base.ProductName;
                this.InvokeAfterProperty("ProductName", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only version text the base takes from the application's assembly information.
        /// </summary>
        public virtual string ProductVersion
        {
            get
            {
                this.InvokeBeforeProperty("ProductVersion", "get");
                String retval = base.ProductVersion;
                this.InvokeAfterProperty("ProductVersion", "get");
                return retval;
            }
        }

        /// <summary>
        /// True only while the base is destroying and recreating the window, for example after a
        /// style change.
        /// </summary>
        public virtual bool RecreatingHandle
        {
            get
            {
                this.InvokeBeforeProperty("RecreatingHandle", "get");
                Boolean retval = base.RecreatingHandle;
                this.InvokeAfterProperty("RecreatingHandle", "get");
                return retval;
            }
        }

        /// <summary>
        /// A Region limits the window to a non-rectangular shape; the same Region object is passed
        /// through and keeps its owner responsible for disposal.
        /// </summary>
        public virtual System.Drawing.Region Region
        {
            get
            {
                this.InvokeBeforeProperty("Region", "get");
                System.Drawing.Region retval = base.Region;
                this.InvokeAfterProperty("Region", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Region","set");
				base.Region = value;
				this.InvokeAfterProperty("Region","set");
            }
        }

        /// <summary>
        /// Read-only; the bounds the form returns to when restored from minimized or maximized
        /// state.
        /// </summary>
        public virtual System.Drawing.Rectangle RestoreBounds
        {
            get
            {
                this.InvokeBeforeProperty("RestoreBounds", "get");
                System.Drawing.Rectangle retval = base.RestoreBounds;
                this.InvokeAfterProperty("RestoreBounds", "get");
                return retval;
            }
        }

        /// <summary>
        /// Read-only and derived by the base as Left plus Width: Left 50 with Width 200 gives 250.
        /// </summary>
        public virtual int Right
        {
            get
            {
                this.InvokeBeforeProperty("Right", "get");
                Int32 retval = base.Right;
                this.InvokeAfterProperty("Right", "get");
                return retval;
            }
        }

        /// <summary>
        /// Controls right-to-left text; mirrored layout also needs RightToLeftLayout to be true.
        /// </summary>
        public virtual System.Windows.Forms.RightToLeft RightToLeft
        {
            get
            {
                this.InvokeBeforeProperty("RightToLeft", "get");
                System.Windows.Forms.RightToLeft retval = base.RightToLeft;
                this.InvokeAfterProperty("RightToLeft", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("RightToLeft","set");
				base.RightToLeft = value;
				this.InvokeAfterProperty("RightToLeft","set");
            }
        }

        /// <summary>
        /// An override, so the base's own virtual reads during layout and handle creation also
        /// raise these events.
        /// </summary>
        public override bool RightToLeftLayout
        {
            get
            {
                this.InvokeBeforeProperty("RightToLeftLayout", "get");
                Boolean retval = base.RightToLeftLayout;
                this.InvokeAfterProperty("RightToLeftLayout", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("RightToLeftLayout","set");
				base.RightToLeftLayout = value;
				this.InvokeAfterProperty("RightToLeftLayout","set");
            }
        }

        /// <summary>
        /// When false the caption hides Icon even though Icon keeps its value.
        /// </summary>
        public virtual bool ShowIcon
        {
            get
            {
                this.InvokeBeforeProperty("ShowIcon", "get");
                Boolean retval = base.ShowIcon;
                this.InvokeAfterProperty("ShowIcon", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ShowIcon","set");
				base.ShowIcon = value;
				this.InvokeAfterProperty("ShowIcon","set");
            }
        }

        /// <summary>
        /// Controls whether the form shows a taskbar button; changing it on a visible form can make
        /// the base recreate the handle.
        /// </summary>
        public virtual bool ShowInTaskbar
        {
            get
            {
                this.InvokeBeforeProperty("ShowInTaskbar", "get");
                Boolean retval = base.ShowInTaskbar;
                this.InvokeAfterProperty("ShowInTaskbar", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("ShowInTaskbar","set");
				base.ShowInTaskbar = value;
				this.InvokeAfterProperty("ShowInTaskbar","set");
            }
        }

        /// <summary>
        /// The design-time site for the component; null outside a designer or container.
        /// </summary>
        public virtual System.ComponentModel.ISite Site
        {
            get
            {
                this.InvokeBeforeProperty("Site", "get");
                System.ComponentModel.ISite retval = base.Site;
                this.InvokeAfterProperty("Site", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Site","set");
				base.Site = value;
				this.InvokeAfterProperty("Site","set");
            }
        }

        /// <summary>
        /// Outer size including borders and caption; setting it raises Size events only, not Width,
        /// Height or Bounds ones.
        /// </summary>
        public virtual System.Drawing.Size Size
        {
            get
            {
                this.InvokeBeforeProperty("Size", "get");
                System.Drawing.Size retval = base.Size;
                this.InvokeAfterProperty("Size", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Size","set");
				base.Size = value;
				this.InvokeAfterProperty("Size","set");
            }
        }

        /// <summary>
        /// Controls the resize grip in the lower-right corner.
        /// </summary>
        public virtual System.Windows.Forms.SizeGripStyle SizeGripStyle
        {
            get
            {
                this.InvokeBeforeProperty("SizeGripStyle", "get");
                System.Windows.Forms.SizeGripStyle retval = base.SizeGripStyle;
                this.InvokeAfterProperty("SizeGripStyle", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("SizeGripStyle","set");
				base.SizeGripStyle = value;
				this.InvokeAfterProperty("SizeGripStyle","set");
            }
        }

        /// <summary>
        /// Read by the base when the form is first shown; changing it on an already visible form
        /// does not move it.
        /// </summary>
        public virtual System.Windows.Forms.FormStartPosition StartPosition
        {
            get
            {
                this.InvokeBeforeProperty("StartPosition", "get");
                System.Windows.Forms.FormStartPosition retval = base.StartPosition;
                this.InvokeAfterProperty("StartPosition", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("StartPosition","set");
				base.StartPosition = value;
				this.InvokeAfterProperty("StartPosition","set");
            }
        }

        /// <summary>
        /// Position in the tab order among sibling controls, meaningful when the form is hosted as
        /// a child.
        /// </summary>
        public virtual int TabIndex
        {
            get
            {
                this.InvokeBeforeProperty("TabIndex", "get");
                Int32 retval = base.TabIndex;
                this.InvokeAfterProperty("TabIndex", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("TabIndex","set");
				base.TabIndex = value;
				this.InvokeAfterProperty("TabIndex","set");
            }
        }

        /// <summary>
        /// Whether Tab stops at the form when it is a child control.
        /// </summary>
        public virtual bool TabStop
        {
            get
            {
                this.InvokeBeforeProperty("TabStop", "get");
                Boolean retval = base.TabStop;
                this.InvokeAfterProperty("TabStop", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("TabStop","set");
				base.TabStop = value;
				this.InvokeAfterProperty("TabStop","set");
            }
        }

        /// <summary>
        /// Holds any object for the caller's own use; the base does not interpret it and the
        /// wrapper passes the reference through.
        /// </summary>
        public virtual object Tag
        {
            get
            {
                this.InvokeBeforeProperty("Tag", "get");
                System.Object retval = base.Tag;
                this.InvokeAfterProperty("Tag", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Tag","set");
				base.Tag = value;
				this.InvokeAfterProperty("Tag","set");
            }
        }

        /// <summary>
        /// An override, so every read or write of the caption through any reference, including from
        /// base code, raises these events.
        /// </summary>
        public override string Text
        {
            get
            {
                this.InvokeBeforeProperty("Text", "get");
                String retval = base.Text;
                this.InvokeAfterProperty("Text", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Text","set");
				base.Text = value;
				this.InvokeAfterProperty("Text","set");
            }
        }

        /// <summary>
        /// Setting Top moves the form vertically and keeps its height: Top 100 with Height 300 puts
        /// Bottom at 400.
        /// </summary>
        public virtual int Top
        {
            get
            {
                this.InvokeBeforeProperty("Top", "get");
                Int32 retval = base.Top;
                this.InvokeAfterProperty("Top", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Top","set");
				base.Top = value;
				this.InvokeAfterProperty("Top","set");
            }
        }

        /// <summary>
        /// False lets the form be placed inside another control through Parent; changing it
        /// recreates the window in the base.
        /// </summary>
        public virtual bool TopLevel
        {
            get
            {
                this.InvokeBeforeProperty("TopLevel", "get");
                Boolean retval = base.TopLevel;
                this.InvokeAfterProperty("TopLevel", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("TopLevel","set");
				base.TopLevel = value;
				this.InvokeAfterProperty("TopLevel","set");
            }
        }

        /// <summary>
        /// Read-only; the outermost control above this one, which is the form itself when it is
        /// top-level.
        /// </summary>
        public virtual System.Windows.Forms.Control TopLevelControl
        {
            get
            {
                this.InvokeBeforeProperty("TopLevelControl", "get");
                System.Windows.Forms.Control retval = base.TopLevelControl;
                this.InvokeAfterProperty("TopLevelControl", "get");
                return retval;
            }
        }

        /// <summary>
        /// When true the form stays above non-topmost windows.
        /// </summary>
        public virtual bool TopMost
        {
            get
            {
                this.InvokeBeforeProperty("TopMost", "get");
                Boolean retval = base.TopMost;
                this.InvokeAfterProperty("TopMost", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("TopMost","set");
				base.TopMost = value;
				this.InvokeAfterProperty("TopMost","set");
            }
        }

        /// <summary>
        /// Pixels of this colour are drawn transparent when AllowTransparency is in effect.
        /// </summary>
        public virtual System.Drawing.Color TransparencyKey
        {
            get
            {
                this.InvokeBeforeProperty("TransparencyKey", "get");
                System.Drawing.Color retval = base.TransparencyKey;
                this.InvokeAfterProperty("TransparencyKey", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("TransparencyKey","set");
				base.TransparencyKey = value;
				this.InvokeAfterProperty("TransparencyKey","set");
            }
        }

        /// <summary>
        /// When true the base shows the wait cursor over the form and its children without changing
        /// Cursor.
        /// </summary>
        public virtual bool UseWaitCursor
        {
            get
            {
                this.InvokeBeforeProperty("UseWaitCursor", "get");
                Boolean retval = base.UseWaitCursor;
                this.InvokeAfterProperty("UseWaitCursor", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("UseWaitCursor","set");
				base.UseWaitCursor = value;
				this.InvokeAfterProperty("UseWaitCursor","set");
            }
        }

        /// <summary>
        /// Returns the vertical scroll settings object; changes made through it go to the base
        /// directly and are not reported.
        /// </summary>
        public virtual System.Windows.Forms.VScrollProperties VerticalScroll
        {
            get
            {
                this.InvokeBeforeProperty("VerticalScroll", "get");
                System.Windows.Forms.VScrollProperties retval = base.VerticalScroll;
                this.InvokeAfterProperty("VerticalScroll", "get");
                return retval;
            }
        }

        /// <summary>
        /// Setting Visible goes to the base directly, so the Show and Hide wrappers below are not
        /// reached and their notifications do not fire.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                this.InvokeBeforeProperty("Visible", "get");
                Boolean retval = base.Visible;
                this.InvokeAfterProperty("Visible", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Visible","set");
				base.Visible = value;
				this.InvokeAfterProperty("Visible","set");
            }
        }

        /// <summary>
        /// Setting Width leaves Left in place, so Right moves: Left 50 set to width 300 ends at
        /// Right 350.
        /// </summary>
        public virtual int Width
        {
            get
            {
                this.InvokeBeforeProperty("Width", "get");
                Int32 retval = base.Width;
                this.InvokeAfterProperty("Width", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("Width","set");
				base.Width = value;
				this.InvokeAfterProperty("Width","set");
            }
        }

        /// <summary>
        /// Normal, Minimized or Maximized; RestoreBounds keeps the size to return to when leaving
        /// the last two.
        /// </summary>
        public virtual System.Windows.Forms.FormWindowState WindowState
        {
            get
            {
                this.InvokeBeforeProperty("WindowState", "get");
                System.Windows.Forms.FormWindowState retval = base.WindowState;
                this.InvokeAfterProperty("WindowState", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("WindowState","set");
				base.WindowState = value;
				this.InvokeAfterProperty("WindowState","set");
            }
        }

        /// <summary>
        /// The target that receives the form's window messages; replacing it redirects message
        /// handling in the base.
        /// </summary>
        public virtual System.Windows.Forms.IWindowTarget WindowTarget
        {
            get
            {
                this.InvokeBeforeProperty("WindowTarget", "get");
                System.Windows.Forms.IWindowTarget retval = base.WindowTarget;
                this.InvokeAfterProperty("WindowTarget", "get");
                return retval;
            }
            set
            {
                this.InvokeBeforeProperty("WindowTarget","set");
				base.WindowTarget = value;
				this.InvokeAfterProperty("WindowTarget","set");
            }
        }

        /// <summary>
        /// Activates the form and gives it focus if the application is active.
        /// </summary>
        public virtual void Activate()
        {
            // Method notifications always pass an empty extra string, so handlers cannot tell
            // overloads of the same name apart.
            this.InvokeBeforeMethod("Activate", "");
            base.Activate();
            this.InvokeAfterMethod("Activate","");
        }

        /// <summary>
        /// Adds a form to OwnedForms; the owned form then minimizes and closes with this one.
        /// </summary>
        public virtual void AddOwnedForm(System.Windows.Forms.Form ownedForm)
        {
            this.InvokeBeforeMethod("AddOwnedForm", "");
            base.AddOwnedForm(ownedForm);
            this.InvokeAfterMethod("AddOwnedForm","");
        }

        /// <summary>
        /// BeginInvoke queues the delegate for the UI thread and returns at once, so After fires
        /// once the call is queued, not after the delegate has run.
        /// </summary>
        public virtual IAsyncResult BeginInvoke(Delegate method)
        {
            this.InvokeBeforeMethod("BeginInvoke", "");
            IAsyncResult retval = base.BeginInvoke(method);
            this.InvokeAfterMethod("BeginInvoke","");
            return retval;
        }

        /// <summary>
        /// Same as the overload above with arguments passed to the delegate; both overloads report
        /// the same name.
        /// </summary>
        public virtual IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            this.InvokeBeforeMethod("BeginInvoke", "");
            IAsyncResult retval = base.BeginInvoke(method, args);
            this.InvokeAfterMethod("BeginInvoke","");
            return retval;
        }

        /// <summary>
        /// Moves the form to the front of the z-order; for a top-level form this also brings its
        /// window forward.
        /// </summary>
        public virtual void BringToFront()
        {
            this.InvokeBeforeMethod("BringToFront", "");
            base.BringToFront();
            this.InvokeAfterMethod("BringToFront","");
        }

        /// <summary>
        /// Close may dispose a modeless form inside the base call, so an After handler may run on a
        /// form whose window is already gone.
        /// </summary>
        public virtual void Close()
        {
            this.InvokeBeforeMethod("Close", "");
            base.Close();
            this.InvokeAfterMethod("Close","");
        }

        /// <summary>
        /// True when ctl is a descendant of this form at any depth, not just a direct child.
        /// </summary>
        public virtual bool Contains(System.Windows.Forms.Control ctl)
        {
            this.InvokeBeforeMethod("Contains", "");
            bool retval = base.Contains(ctl);
            this.InvokeAfterMethod("Contains","");
            return retval;
        }

        public virtual void CreateControl()
        {
            this.InvokeBeforeMethod("CreateControl", "");
            base.CreateControl();
            this.InvokeAfterMethod("CreateControl","");
        }

        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it; the wrapper only
        /// reports the call.
        /// </summary>
        public virtual System.Drawing.Graphics CreateGraphics()
        {
            this.InvokeBeforeMethod("CreateGraphics", "");
            System.Drawing.Graphics retval = base.CreateGraphics();
            this.InvokeAfterMethod("CreateGraphics","");
            return retval;
        }

        /// <summary>
        /// Inherited through MarshalByRefObject for remoting; it is wrapped and reported like the
        /// form-specific methods.
        /// </summary>
        public virtual System.Runtime.Remoting.ObjRef CreateObjRef(Type requestedType)
        {
            this.InvokeBeforeMethod("CreateObjRef", "");
            System.Runtime.Remoting.ObjRef retval = base.CreateObjRef(requestedType);
            this.InvokeAfterMethod("CreateObjRef","");
            return retval;
        }

        /// <summary>
        /// Passes straight to the base with no notifications, and since it hides rather than
        /// overrides, using statements on an IDisposable reference call the base directly.
        /// </summary>
        public virtual void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// The base runs the drag loop and returns only when the drag ends, so After reports the
        /// effect already chosen by the drop target.
        /// </summary>
        public virtual System.Windows.Forms.DragDropEffects DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects)
        {
            this.InvokeBeforeMethod("DoDragDrop", "");
            System.Windows.Forms.DragDropEffects retval = base.DoDragDrop(data, allowedEffects);
            this.InvokeAfterMethod("DoDragDrop","");
            return retval;
        }

        /// <summary>
        /// Renders the form into the caller's bitmap at targetBounds; the bitmap stays owned by the
        /// caller.
        /// </summary>
        public virtual void DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
        {
            this.InvokeBeforeMethod("DrawToBitmap", "");
            base.DrawToBitmap(bitmap, targetBounds);
            this.InvokeAfterMethod("DrawToBitmap","");
        }

        /// <summary>
        /// Blocks until the delegate started by BeginInvoke has finished, then returns its result.
        /// </summary>
        public virtual object EndInvoke(IAsyncResult asyncResult)
        {
            this.InvokeBeforeMethod("EndInvoke", "");
            object retval = base.EndInvoke(asyncResult);
            this.InvokeAfterMethod("EndInvoke","");
            return retval;
        }

        /// <summary>
        /// Hides rather than overrides Object.Equals, so collections and object-typed calls compare
        /// through the base and never raise these events.
        /// </summary>
        public virtual bool Equals(object obj)
        {
            this.InvokeBeforeMethod("Equals", "");
            bool retval = base.Equals(obj);
            this.InvokeAfterMethod("Equals","");
            return retval;
        }

        /// <summary>
        /// Returns the form containing this control, which for a top-level form is itself.
        /// </summary>
        public virtual System.Windows.Forms.Form FindForm()
        {
            this.InvokeBeforeMethod("FindForm", "");
            System.Windows.Forms.Form retval = base.FindForm();
            this.InvokeAfterMethod("FindForm","");
            return retval;
        }

        /// <summary>
        /// Returns true only when the base managed to give the form focus.
        /// </summary>
        public virtual bool Focus()
        {
            this.InvokeBeforeMethod("Focus", "");
            bool retval = base.Focus();
            this.InvokeAfterMethod("Focus","");
            return retval;
        }

        /// <summary>
        /// Finds the child at a client-area point, skipping children that match skipValue, such as
        /// invisible or disabled ones; null when no child is there.
        /// </summary>
        public virtual System.Windows.Forms.Control GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skipValue)
        {
            this.InvokeBeforeMethod("GetChildAtPoint", "");
            System.Windows.Forms.Control retval = base.GetChildAtPoint(pt, skipValue);
            this.InvokeAfterMethod("GetChildAtPoint","");
            return retval;
        }

        /// <summary>
        /// Same search with no children skipped; reported under the same name as the other
        /// overload.
        /// </summary>
        public virtual System.Windows.Forms.Control GetChildAtPoint(System.Drawing.Point pt)
        {
            this.InvokeBeforeMethod("GetChildAtPoint", "");
            System.Windows.Forms.Control retval = base.GetChildAtPoint(pt);
            this.InvokeAfterMethod("GetChildAtPoint","");
            return retval;
        }

        /// <summary>
        /// Returns the nearest container control, which for a form is itself.
        /// </summary>
        public virtual System.Windows.Forms.IContainerControl GetContainerControl()
        {
            this.InvokeBeforeMethod("GetContainerControl", "");
            System.Windows.Forms.IContainerControl retval = base.GetContainerControl();
            this.InvokeAfterMethod("GetContainerControl","");
            return retval;
        }

        /// <summary>
        /// Hides rather than overrides Object.GetHashCode, so dictionaries and hash sets use the
        /// base value and raise no events.
        /// </summary>
        public virtual int GetHashCode()
        {
            this.InvokeBeforeMethod("GetHashCode", "");
            int retval = base.GetHashCode();
            this.InvokeAfterMethod("GetHashCode","");
            return retval;
        }

        /// <summary>
        /// Remoting lifetime call inherited through MarshalByRefObject; wrapped like the rest.
        /// </summary>
        public virtual object GetLifetimeService()
        {
            this.InvokeBeforeMethod("GetLifetimeService", "");
            Object retval = base.GetLifetimeService();
            this.InvokeAfterMethod("GetLifetimeService","");
            return retval;
        }

        /// <summary>
        /// Walks the tab order from ctl forward or backward and returns the next control, or null
        /// at the end.
        /// </summary>
        public virtual System.Windows.Forms.Control GetNextControl(System.Windows.Forms.Control ctl, bool forward)
        {
            this.InvokeBeforeMethod("GetNextControl", "");
            System.Windows.Forms.Control retval = base.GetNextControl(ctl, forward);
            this.InvokeAfterMethod("GetNextControl","");
            return retval;
        }

        /// <summary>
        /// Asks the base for a size that fits the contents within proposedSize.
        /// </summary>
        public virtual System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            this.InvokeBeforeMethod("GetPreferredSize", "");
            System.Drawing.Size retval = base.GetPreferredSize(proposedSize);
            this.InvokeAfterMethod("GetPreferredSize","");
            return retval;
        }

        /// <summary>
        /// Passes straight to the base with no notifications, unlike Show, so handlers see shows
        /// but not hides made through this method.
        /// </summary>
        public virtual void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Remoting lifetime setup inherited through MarshalByRefObject.
        /// </summary>
        public virtual object InitializeLifetimeService()
        {
            this.InvokeBeforeMethod("InitializeLifetimeService", "");
            object retval = base.InitializeLifetimeService();
            this.InvokeAfterMethod("InitializeLifetimeService","");
            return retval;
        }

        /// <summary>
        /// Each Invalidate overload marks an area for repainting later; painting happens on the
        /// next paint message, after After has already fired.
        /// </summary>
        public virtual void Invalidate(System.Drawing.Region region)
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate(region);
            this.InvokeAfterMethod("Invalidate","");
        }

        public virtual void Invalidate(System.Drawing.Region region, bool invalidateChildren)
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate(region, invalidateChildren);
            this.InvokeAfterMethod("Invalidate","");
        }

        /// <summary>
        /// Invalidates the whole client area; every overload reports the same name, so handlers
        /// cannot tell which region was requested.
        /// </summary>
        public virtual void Invalidate()
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate();
            this.InvokeAfterMethod("Invalidate","");
        }

        public virtual void Invalidate(bool invalidateChildren)
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate(invalidateChildren);
            this.InvokeAfterMethod("Invalidate","");
        }

        /// <summary>
        /// Invalidates only the given rectangle, in client coordinates.
        /// </summary>
        public virtual void Invalidate(System.Drawing.Rectangle rc)
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate(rc);
            this.InvokeAfterMethod("Invalidate","");
        }

        public virtual void Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            this.InvokeBeforeMethod("Invalidate", "");
            base.Invalidate(rc, invalidateChildren);
            this.InvokeAfterMethod("Invalidate","");
        }

        /// <summary>
        /// Runs the delegate on the UI thread and waits for it; the notifications themselves are
        /// raised on the calling thread, before and after that wait.
        /// </summary>
        public virtual object Invoke(Delegate method)
        {
            this.InvokeBeforeMethod("Invoke", "");
            object retval = base.Invoke(method);
            this.InvokeAfterMethod("Invoke","");
            return retval;
        }

        public virtual object Invoke(Delegate method, object[] args)
        {
            this.InvokeBeforeMethod("Invoke", "");
            object retval = base.Invoke(method, args);
            this.InvokeAfterMethod("Invoke","");
            return retval;
        }

        /// <summary>
        /// Arranges MDI children as cascade, tile or icons; meaningful only when IsMdiContainer is
        /// true.
        /// </summary>
        public virtual void LayoutMdi(System.Windows.Forms.MdiLayout value)
        {
            this.InvokeBeforeMethod("LayoutMdi", "");
            base.LayoutMdi(value);
            this.InvokeAfterMethod("LayoutMdi","");
        }

        /// <summary>
        /// Applies the scale factor from CurrentAutoScaleDimensions against AutoScaleDimensions to
        /// the form and its children.
        /// </summary>
        public virtual void PerformAutoScale()
        {
            this.InvokeBeforeMethod("PerformAutoScale", "");
            base.PerformAutoScale();
            this.InvokeAfterMethod("PerformAutoScale","");
        }

        /// <summary>
        /// Forces an immediate layout pass unless layout is suspended.
        /// </summary>
        public virtual void PerformLayout()
        {
            this.InvokeBeforeMethod("PerformLayout", "");
            base.PerformLayout();
            this.InvokeAfterMethod("PerformLayout","");
        }

        /// <summary>
        /// Lays out with a hint about which child and property changed; the hint goes to the layout
        /// engine unchanged.
        /// </summary>
        public virtual void PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty)
        {
            this.InvokeBeforeMethod("PerformLayout", "");
            base.PerformLayout(affectedControl, affectedProperty);
            this.InvokeAfterMethod("PerformLayout","");
        }

        /// <summary>
        /// Converts screen coordinates to client ones: a client origin at screen (100, 150) turns
        /// screen point (130, 170) into (30, 20).
        /// </summary>
        public virtual System.Drawing.Point PointToClient(System.Drawing.Point p)
        {
            this.InvokeBeforeMethod("PointToClient", "");
            System.Drawing.Point retval = base.PointToClient(p);
            this.InvokeAfterMethod("PointToClient","");
            return retval;
        }

        /// <summary>
        /// Reverse of PointToClient: with the client origin at screen (100, 150), client point (30,
        /// 20) becomes (130, 170).
        /// </summary>
        public virtual System.Drawing.Point PointToScreen(System.Drawing.Point p)
        {
            this.InvokeBeforeMethod("PointToScreen", "");
            System.Drawing.Point retval = base.PointToScreen(p);
            this.InvokeAfterMethod("PointToScreen","");
            return retval;
        }

        /// <summary>
        /// msg is passed by reference, so changes the base makes are visible to the caller once
        /// this returns, and After runs after those changes.
        /// </summary>
        public virtual System.Windows.Forms.PreProcessControlState PreProcessControlMessage(ref System.Windows.Forms.Message msg)
        {
            this.InvokeBeforeMethod("PreProcessControlMessage", "");
            System.Windows.Forms.PreProcessControlState retval = base.PreProcessControlMessage(ref msg);
            this.InvokeAfterMethod("PreProcessControlMessage","");
            return retval;
        }

        /// <summary>
        /// Returns true when the base consumed the message; msg is passed by reference and may come
        /// back changed.
        /// </summary>
        public virtual bool PreProcessMessage(ref System.Windows.Forms.Message msg)
        {
            this.InvokeBeforeMethod("PreProcessMessage", "");
            bool retval = base.PreProcessMessage(ref msg);
            this.InvokeAfterMethod("PreProcessMessage","");
            return retval;
        }

        /// <summary>
        /// Converts a screen rectangle to client coordinates, shifting its position and keeping its
        /// size.
        /// </summary>
        public virtual System.Drawing.Rectangle RectangleToClient(System.Drawing.Rectangle r)
        {
            this.InvokeBeforeMethod("RectangleToClient", "");
            System.Drawing.Rectangle retval = base.RectangleToClient(r);
            this.InvokeAfterMethod("RectangleToClient","");
            return retval;
        }

        /// <summary>
        /// Converts a client rectangle to screen coordinates, shifting its position and keeping its
        /// size.
        /// </summary>
        public virtual System.Drawing.Rectangle RectangleToScreen(System.Drawing.Rectangle r)
        {
            this.InvokeBeforeMethod("RectangleToScreen", "");
            System.Drawing.Rectangle retval = base.RectangleToScreen(r);
            this.InvokeAfterMethod("RectangleToScreen","");
            return retval;
        }

        /// <summary>
        /// Invalidates and then repaints at once, so painting has finished by the time After is
        /// raised.
        /// </summary>
        public virtual void Refresh()
        {
            this.InvokeBeforeMethod("Refresh", "");
            base.Refresh();
            this.InvokeAfterMethod("Refresh","");
        }

        /// <summary>
        /// Removes a form from OwnedForms; it no longer minimizes or closes with this one.
        /// </summary>
        public virtual void RemoveOwnedForm(System.Windows.Forms.Form ownedForm)
        {
            this.InvokeBeforeMethod("RemoveOwnedForm", "");
            base.RemoveOwnedForm(ownedForm);
            this.InvokeAfterMethod("RemoveOwnedForm","");
        }

        /// <summary>
        /// Returns BackColor to its ambient or default value inside the base; the BackColor wrapper
        /// above may still be reached through virtual dispatch.
        /// </summary>
        public virtual void ResetBackColor()
        {
            this.InvokeBeforeMethod("ResetBackColor", "");
            base.ResetBackColor();
            this.InvokeAfterMethod("ResetBackColor","");
        }

        public virtual void ResetBindings()
        {
            this.InvokeBeforeMethod("ResetBindings", "");
            base.ResetBindings();
            this.InvokeAfterMethod("ResetBindings","");
        }

        /// <summary>
        /// Returns Cursor to its default inside the base without going through the Cursor wrapper's
        /// setter.
        /// </summary>
        public virtual void ResetCursor()
        {
            this.InvokeBeforeMethod("ResetCursor", "");
            base.ResetCursor();
            this.InvokeAfterMethod("ResetCursor","");
        }

        /// <summary>
        /// Drops any explicitly set font so Font goes back to the ambient one.
        /// </summary>
        public virtual void ResetFont()
        {
            this.InvokeBeforeMethod("ResetFont", "");
            base.ResetFont();
            this.InvokeAfterMethod("ResetFont","");
        }

        public virtual void ResetForeColor()
        {
            this.InvokeBeforeMethod("ResetForeColor", "");
            base.ResetForeColor();
            this.InvokeAfterMethod("ResetForeColor","");
        }

        public virtual void ResetImeMode()
        {
            this.InvokeBeforeMethod("ResetImeMode", "");
            base.ResetImeMode();
            this.InvokeAfterMethod("ResetImeMode","");
        }

        public virtual void ResetRightToLeft()
        {
            this.InvokeBeforeMethod("ResetRightToLeft", "");
            base.ResetRightToLeft();
            this.InvokeAfterMethod("ResetRightToLeft","");
        }

        /// <summary>
        /// Resets Text to its default; because Text is an override, the base can reach the Text
        /// wrapper too, raising Text events inside this call.
        /// </summary>
        public virtual void ResetText()
        {
            this.InvokeBeforeMethod("ResetText", "");
            base.ResetText();
            this.InvokeAfterMethod("ResetText","");
        }

        /// <summary>
        /// Layout suspension nests: two SuspendLayout calls need two ResumeLayout calls before
        /// layout runs again.
        /// </summary>
        public virtual void ResumeLayout()
        {
            this.InvokeBeforeMethod("ResumeLayout", "");
            base.ResumeLayout();
            this.InvokeAfterMethod("ResumeLayout","");
        }

        /// <summary>
        /// With false the suspension count drops but pending layout is not performed until a later
        /// layout request.
        /// </summary>
        public virtual void ResumeLayout(bool performLayout)
        {
            this.InvokeBeforeMethod("ResumeLayout", "");
            base.ResumeLayout(performLayout);
            this.InvokeAfterMethod("ResumeLayout","");
        }

        /// <summary>
        /// Scales the form and its children by factor; a factor of (2, 1.5) doubles widths and
        /// makes heights half again as large.
        /// </summary>
        public virtual void Scale(System.Drawing.SizeF factor)
        {
            this.InvokeBeforeMethod("Scale", "");
            base.Scale(factor);
            this.InvokeAfterMethod("Scale","");
        }

        /// <summary>
        /// Scrolls so activeControl is in view; has an effect only when AutoScroll is on.
        /// </summary>
        public virtual void ScrollControlIntoView(System.Windows.Forms.Control activeControl)
        {
            this.InvokeBeforeMethod("ScrollControlIntoView", "");
            base.ScrollControlIntoView(activeControl);
            this.InvokeAfterMethod("ScrollControlIntoView","");
        }

        /// <summary>
        /// Selects the form as the active control within its container.
        /// </summary>
        public virtual void Select()
        {
            this.InvokeBeforeMethod("Select", "");
            base.Select();
            this.InvokeAfterMethod("Select","");
        }

        /// <summary>
        /// Moves selection from ctl in tab order; wrap lets it continue from the first control
        /// after the last, and it returns false when nothing could be selected.
        /// </summary>
        public virtual bool SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            this.InvokeBeforeMethod("SelectNextControl", "");
            bool retval = base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
            this.InvokeAfterMethod("SelectNextControl","");
            return retval;
        }

        /// <summary>
        /// Moves the form to the back of the z-order.
        /// </summary>
        public virtual void SendToBack()
        {
            this.InvokeBeforeMethod("SendToBack", "");
            base.SendToBack();
            this.InvokeAfterMethod("SendToBack","");
        }

        /// <summary>
        /// Sets AutoScrollMargin from separate width and height values; the AutoScrollMargin
        /// property wrapper is not reached.
        /// </summary>
        public virtual void SetAutoScrollMargin(int x, int y)
        {
            this.InvokeBeforeMethod("SetAutoScrollMargin", "");
            base.SetAutoScrollMargin(x, y);
            this.InvokeAfterMethod("SetAutoScrollMargin","");
        }

        /// <summary>
        /// Sets all four bounds in one base call; no Location, Size or Bounds property events are
        /// raised.
        /// </summary>
        public virtual void SetBounds(int x, int y, int width, int height)
        {
            this.InvokeBeforeMethod("SetBounds", "");
            base.SetBounds(x, y, width, height);
            this.InvokeAfterMethod("SetBounds","");
        }

        /// <summary>
        /// Only the components named by specified are applied: with Location, width and height are
        /// ignored.
        /// </summary>
        public virtual void SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            this.InvokeBeforeMethod("SetBounds", "");
            base.SetBounds(x, y, width, height, specified);
            this.InvokeAfterMethod("SetBounds","");
        }

        /// <summary>
        /// Like SetBounds but in working-area coordinates, matching DesktopBounds.
        /// </summary>
        public virtual void SetDesktopBounds(int x, int y, int width, int height)
        {
            this.InvokeBeforeMethod("SetDesktopBounds", "");
            base.SetDesktopBounds(x, y, width, height);
            this.InvokeAfterMethod("SetDesktopBounds","");
        }

        /// <summary>
        /// Moves the form in working-area coordinates, matching DesktopLocation.
        /// </summary>
        public virtual void SetDesktopLocation(int x, int y)
        {
            this.InvokeBeforeMethod("SetDesktopLocation", "");
            base.SetDesktopLocation(x, y);
            this.InvokeAfterMethod("SetDesktopLocation","");
        }

        /// <summary>
        /// Shows the form modelessly with owner as its owner window and returns at once, so After
        /// follows right after the window appears.
        /// </summary>
        public virtual void Show(System.Windows.Forms.IWin32Window owner)
        {
            this.InvokeBeforeMethod("Show", "");
            base.Show(owner);
            this.InvokeAfterMethod("Show","");
        }

        /// <summary>
        /// Shows the form modelessly and returns immediately.
        /// </summary>
        public virtual void Show()
        {
            this.InvokeBeforeMethod("Show", "");
            base.Show();
            this.InvokeAfterMethod("Show","");
        }

        /// <summary>
        /// Blocks in a modal loop until the dialog closes, so After fires only after the user has
        /// finished and the result is known.
        /// </summary>
        public virtual System.Windows.Forms.DialogResult ShowDialog()
        {
            this.InvokeBeforeMethod("ShowDialog", "");
            System.Windows.Forms.DialogResult retval = base.ShowDialog();
            this.InvokeAfterMethod("ShowDialog","");
            return retval;
        }

        /// <summary>
        /// Modal like the overload above, with owner as the dialog's owner window.
        /// </summary>
        public virtual System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            this.InvokeBeforeMethod("ShowDialog", "");
            System.Windows.Forms.DialogResult retval = base.ShowDialog(owner);
            this.InvokeAfterMethod("ShowDialog","");
            return retval;
        }

        /// <summary>
        /// Increments the base suspension count; every call needs a matching ResumeLayout before
        /// layout resumes.
        /// </summary>
        public virtual void SuspendLayout()
        {
            this.InvokeBeforeMethod("SuspendLayout", "");
            base.SuspendLayout();
            this.InvokeAfterMethod("SuspendLayout","");
        }

        /// <summary>
        /// An override, so string formatting, interpolation and debuggers that call ToString
        /// through an object reference raise these events.
        /// </summary>
        public override string ToString()
        {
            this.InvokeBeforeMethod("ToString", "");
            String retval = base.ToString();
            this.InvokeAfterMethod("ToString","");
            return retval;
        }

        /// <summary>
        /// Paints pending invalidated areas immediately rather than waiting for the message queue.
        /// </summary>
        public virtual void Update()
        {
            this.InvokeBeforeMethod("Update", "");
            base.Update();
            this.InvokeAfterMethod("Update","");
        }

        /// <summary>
        /// Validates the control losing focus; returns false when validation was cancelled.
        /// </summary>
        public virtual bool Validate()
        {
            this.InvokeBeforeMethod("Validate", "");
            bool retval = base.Validate();
            this.InvokeAfterMethod("Validate","");
            return retval;
        }

        /// <summary>
        /// With checkAutoValidate true the base consults AutoValidate before validating.
        /// </summary>
        public virtual bool Validate(bool checkAutoValidate)
        {
            this.InvokeBeforeMethod("Validate", "");
            bool retval = base.Validate(checkAutoValidate);
            this.InvokeAfterMethod("Validate","");
            return retval;
        }

        /// <summary>
        /// An override, so base code calling ValidateChildren virtually also raises these events.
        /// </summary>
        public override bool ValidateChildren()
        {
            this.InvokeBeforeMethod("ValidateChildren", "");
            bool retval = base.ValidateChildren();
            this.InvokeAfterMethod("ValidateChildren","");
            return retval;
        }

        /// <summary>
        /// Validates only the children matching the given constraints, such as enabled or visible
        /// ones.
        /// </summary>
        public override bool ValidateChildren(System.Windows.Forms.ValidationConstraints validationConstraints)
        {
            this.InvokeBeforeMethod("ValidateChildren", "");
            bool retval = base.ValidateChildren(validationConstraints);
            this.InvokeAfterMethod("ValidateChildren","");
            return retval;
        }

        #endregion StringReplace targets
        /// <summary>
        /// Raised before each wrapped base access; handlers run synchronously, and an exception
        /// thrown by one stops the access before the base is reached.
        /// </summary>
        public event EventHandler<MonitoredArgs> BeforeBaseTouched;

        /// <summary>
        /// Raised after each wrapped base access completes without an exception.
        /// </summary>
        public event EventHandler<MonitoredArgs> AfterBaseTouched;

        /// <summary>
        /// Used by method wrappers; extra defaults to empty, and every wrapper in this class passes
        /// an empty string anyway.
        /// </summary>
        public void InvokeBeforeMethod(String method, String extra="")
        {
            // Checking for subscribers first avoids building MonitoredArgs when nobody is
            // listening.
            if (this.BeforeBaseTouched != null)
            {
                // The null-conditional call reads the event field once, so a handler removed on
                // another thread between the check and the call cannot cause a null reference
                // here.
                this.BeforeBaseTouched?.Invoke(this, MonitoredArgs.MethodArgs(method, extra));
            }
        }
        /// <summary>
        /// Counterpart of InvokeBeforeMethod; it runs only when the base call returned normally.
        /// </summary>
        public void InvokeAfterMethod(String method, String extra="")
        {
            if (this.AfterBaseTouched != null)
            {
                this.AfterBaseTouched?.Invoke(this, MonitoredArgs.MethodArgs(method, extra));
            }
        }
        /// <summary>
        /// Used by property accessors; the method parameter carries the property name and extra
        /// carries "get" or "set".
        /// </summary>
        public void InvokeBeforeProperty(String method, String extra="")
        {
            if (this.BeforeBaseTouched != null)
            {
                // PropertyArgs rather than MethodArgs lets handlers tell property accesses from
                // method calls with the same name.
                this.BeforeBaseTouched?.Invoke(this, MonitoredArgs.PropertyArgs(method, extra));
            }
        }
        /// <summary>
        /// Counterpart of InvokeBeforeProperty; it runs only after the base accessor finished
        /// without throwing.
        /// </summary>
        public void InvokeAfterProperty(String method, String extra="")
        {
            if (this.AfterBaseTouched != null)
            {
                this.AfterBaseTouched?.Invoke(this, MonitoredArgs.PropertyArgs(method, extra));
            }
        }
    }
}
