/*
 * Provides a form base class with its own initialize, load, activate, closing and resize steps,
 * plus a ListView row comparer and an MDI parent form. A form is initialized once through
 * InitForm. It loads through InvokeLoad, called from OnLoad or from the base class's
 * BeforeBaseTouched and AfterBaseTouched events. It raises its own shadowed events, calling
 * private methods such as Form_Load by reflection when Load has no subscriber. Closing an instance
 * flagged IsDefInstance that was not started through Run cancels the real close, hides the form,
 * rebuilds its controls and re-arms the touch handlers, so the same object reloads on its next
 * use. Flags such as _formLoaded, _inFormClosing and hasActivated carry this state between the
 * overridden handlers.
 */
#pragma warning disable 109

using System;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Reflection;
using MigrationSupport;

namespace MigrationSupportUI
{

public class Form: MonitoredForm
{
    /// <summary>
    /// These events hide the inherited ones of the same names. Subscribers reached through this
    /// type run only when this class raises them: Activated on the first paint and FormClosing and
    /// Closed from its own close handling.
    /// </summary>
    public new event EventHandler Activated;
    public new event FormClosingEventHandler FormClosing;
    public new event EventHandler Load;
    public new event EventHandler Closed;

    /// <summary>
    /// Set once by InitForm and never cleared; InvokeLoad refuses to load before it is set.
    /// </summary>
    bool _formInitialized = false;
    /// <summary>
    /// True from a load until an instanced close, and blocks repeated loads in between.
    /// </summary>
    bool _formLoaded = false;
    /// <summary>
    /// Set in OnClosed; after that Close does nothing.
    /// </summary>
    bool _formClosing = false;
    bool _inCreateParams = false;
    /// <summary>
    /// Marks an instanced form as already closed, so a second close request is not handled twice;
    /// each load clears it again.
    /// </summary>
    bool _closedForm = false;
    /// <summary>
    /// Only one clock timer is kept; wireUpTimer disables the previous one before replacing it.
    /// </summary>
    Timer _datetimeTimer = null;

    //CONSTRUCTORS
    public Form() : base()
    {
    }

    /// <summary>
    /// Runs at most once per object: it registers the form through Utils.AddNewForm when addForm is
    /// true, then calls the initialize handlers. The flag is set only after they return, so an
    /// exception in them leaves the form uninitialized and a later call tries again.
    /// </summary>
    public void InitForm(bool addForm = true)
    {
        if (_formInitialized)
            return;

        if (addForm)
            MigrationSupport.Utils.AddNewForm(this);

        FireInitialize();

        _formInitialized = true;
    }

    /// <summary>
    /// Arms lazy loading: the next BeforeBaseTouched or AfterBaseTouched raised by the base class
    /// runs InvokeLoad.
    /// </summary>
    private void AddTouchedHandlers()
    {
        this.BeforeBaseTouched += new EventHandler<MonitoredArgs>(Form_BeforeBaseTouched);
        this.AfterBaseTouched += new EventHandler<MonitoredArgs>(Form_AfterBaseTouched);
        touchEventsEnabled = true;
    }

    private void RemoveTouchedHandlers()
    {
        // Clearing the flag before unsubscribing makes a handler still running from an earlier
        // raise return without loading.
        touchEventsEnabled = false;
        this.BeforeBaseTouched -= new EventHandler<MonitoredArgs>(Form_BeforeBaseTouched);
        this.AfterBaseTouched -= new EventHandler<MonitoredArgs>(Form_AfterBaseTouched);
    }

    /// <summary>
    /// Both touch handlers do the same thing; whichever fires first loads the form, and InvokeLoad
    /// then unsubscribes both.
    /// </summary>
    void Form_AfterBaseTouched(object sender, MonitoredArgs e)
    {
        if (!touchEventsEnabled)
            return;

        InvokeLoad();
    }

    void Form_BeforeBaseTouched(object sender, MonitoredArgs e)
    {
        if (!touchEventsEnabled)
            return;

        InvokeLoad();
    }

    /// <summary>
    /// Only stores the flag. CreateParams reads it when the window handle is created, so a change
    /// takes effect on the next handle creation.
    /// </summary>
    public bool CloseBox
    {
        get
        {
            return _closeBox;
        }
        set
        {
            if (_closeBox != value)
            {
                _closeBox = value;
            }
        }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            // InvokeLoad returns early while this flag is set, so no load starts from inside the
            // base getter.
            _inCreateParams = true;
            CreateParams baseParams = base.CreateParams;
            // When CloseBox is false, CP_NOCLOSE_BUTTON is ORed into the class style; for example,
            // a class style of 0x8 becomes 0x208.
            if (!_closeBox) baseParams.ClassStyle = baseParams.ClassStyle | CP_NOCLOSE_BUTTON;
            _inCreateParams = false;
            return baseParams;
        }
    }

    /// <summary>
    /// Clears the already-closed mark so a reloaded instanced form can go through OnFormClosing
    /// again.
    /// </summary>
    private void ResetLoadedFlags()
    {
        this._closedForm = false;
    }

    /// <summary>
    /// Loads once per open. It is skipped if the form is already loaded, not yet initialized, or
    /// inside CreateParams. _formLoaded is set before FireLoad, so a Load handler that touches the
    /// form again returns here at once.
    /// </summary>
    public void InvokeLoad()
    {
        if (this._formLoaded || !this._formInitialized || this._inCreateParams)
            return;

        ResetLoadedFlags();
        this.RemoveTouchedHandlers();
   
        RunTimeDateStatusBars();

        this._formLoaded = true;

        this.FireLoad();
        // Resetting hasActivated makes the next WM_PAINT raise Activated; the Deactivate
        // subscription resets it each time the form loses activation.
        this.hasActivated = false;
        this.Deactivate += OnFormDeactivated;
        // An MDI child is shown as soon as it loads, and Show also applies its menu changes.
        if (this.MdiParent != null)
            Show();
    }

    protected void OnFormDeactivated(object sender, EventArgs e)
    {
        hasActivated = false;
    }

    /// <summary>
    /// The base call raises the inherited Load first. InvokeLoad then returns at once if a touch
    /// event already loaded the form, and the status bar clocks are wired again.
    /// </summary>
    protected override void OnLoad(System.EventArgs e)
    {
        base.OnLoad(e);
        InvokeLoad();
        RunTimeDateStatusBars();
    }

    /// <summary>
    /// Status strip items whose text was the marker "TIME" or "DATE" when scanned. The fields are
    /// never cleared, so they keep the items after their text is replaced.
    /// </summary>
    ToolStripItem time = null;
    ToolStripItem date = null;

    /// <summary>
    /// Searches every StatusStrip anywhere under the form for items whose text is exactly "TIME" or
    /// "DATE", case-sensitive; if several match, the last one found wins. The first tick replaces
    /// the marker text, so a second call finds no marker but still rewires the timer for the items
    /// kept in the fields.
    /// </summary>
    private void RunTimeDateStatusBars()
    {
        // Called when form is loaded
        var sbars = GetAllChildren(this).OfType<StatusStrip>().ToList();
        foreach(var bar in sbars){
            foreach(var ts in bar.Items)
            {
                if ((ts as ToolStripItem).Text == "TIME")
                    time = ts as ToolStripItem;
                if ((ts as ToolStripItem).Text == "DATE")
                    date = ts as ToolStripItem;
            }
        }

        if (time != null || date != null)
        {
            // create the timer
            wireUpTimer(time, date);
        }
    }

    private void wireUpTimer(ToolStripItem time, ToolStripItem date)
    {
        // The previous timer is only disabled, so it stops updating before the new one starts.
        if (_datetimeTimer != null)
            _datetimeTimer.Enabled = false;
        // change to hour if only date
        _datetimeTimer = new Timer();
        // The timer ticks every second when a time item exists; with only a date item it ticks
        // hourly, 1000 * 3600 = 3,600,000 ms.
        int interval = 1000;
        if (date != null && time == null)
            interval = 1000 * 3600;
        _datetimeTimer.Interval = interval;
        _datetimeTimer.Tick += new EventHandler(_datetimeTimer_Tick);
        _datetimeTimer.Enabled = true;
        // Runs one tick at once, so the items show current values instead of the marker until the
        // first interval passes.
        _datetimeTimer_Tick(this, EventArgs.Empty);

    }

    /// <summary>
    /// Writes the current time and date in the short formats of the current culture.
    /// </summary>
    void _datetimeTimer_Tick(object sender, EventArgs e)
    {
        if (time != null)
            time.Text = DateTime.Now.ToShortTimeString();
        if (date != null)
            date.Text = DateTime.Now.ToShortDateString();
    }

    /// <summary>
    /// Walks depth-first, listing each parent before its children; for example, a panel holding a
    /// status strip yields the panel, then the strip.
    /// </summary>
    internal List<Control> GetAllChildren(Control control)
    {
        var controls = new List<Control>();
        foreach (Control child in control.Controls)
        {
            controls.Add(child);
            if (child.Controls.Count > 0)
                controls.AddRange(GetAllChildren(child));
        }
        return controls;
    }


    /// <summary>
    /// Event fields per runtime type, built once and shared by all forms through this static
    /// dictionary.
    /// </summary>
    private static Dictionary<Type, List<FieldInfo>> dicEventFieldInfos = new Dictionary<Type, List<FieldInfo>>();
    private System.Reflection.BindingFlags AllBindings
    {
        // IgnoreCase lets the field lookup match an event name that differs only in case.
        get { return BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic; }
    }

    /// <summary>
    /// Returns the cached list for the type, or builds and caches it; a type with no matching
    /// fields caches an empty list, which is then reused.
    /// </summary>
    private List<FieldInfo> GetTypeEventFields(Type t)
    {
        if (dicEventFieldInfos.ContainsKey(t))
            return dicEventFieldInfos[t];

        var lstFields = new List<FieldInfo>();
        BuildEventFields(t, lstFields);
        dicEventFieldInfos.Add(t, lstFields);

        return lstFields;
    }

    /// <summary>
    /// For each event of the type, looks on the event's declaring type for a field with the event's
    /// name. Events declared as fields keep their delegates there; events without such a field are
    /// skipped.
    /// </summary>
    private void BuildEventFields(Type t, List<FieldInfo> lst)
    {
        foreach (var ei in t.GetEvents(AllBindings))
        {
            Type dt = ei.DeclaringType;

            var fi = dt.GetField(ei.Name, AllBindings);
            if (fi != null)
                lst.Add(fi);
        }
    }

    /// <summary>
    /// Calls the protected Events property through its getter name, get_Events, to get the
    /// component's handler list; static key fields index into that list.
    /// </summary>
    private EventHandlerList GetStaticEventHandlerList(Type t, object obj)
    {
        var mi = t.GetMethod("get_Events", AllBindings);
        var lst = (EventHandlerList)mi.Invoke(obj, new object[] { });
        return lst;
    }

    /// <summary>
    /// An empty name passes the name filter for every field, so every event field found is cleared.
    /// </summary>
    private void RemoveAllEventHandlers(object obj)
    {
        RemoveEventHandler(obj, "");
    }

    /// <summary>
    /// For each cached event field whose name matches EventName case-insensitively, or every field
    /// when EventName is empty, removes each attached delegate through the event's remove accessor.
    /// Static fields are treated as keys into the Events list, which is fetched once on first need;
    /// instance fields hold the delegate itself. A null object returns at once.
    /// </summary>
    private void RemoveEventHandler(object obj, string EventName)
    {
        if (obj == null)
            return;
        var t = obj.GetType();
        var lstFieldInfos = GetTypeEventFields(t);

        EventHandlerList staticEventHandlers = null;

        foreach (FieldInfo fi in lstFieldInfos)
        {
            if (EventName != "" && String.Compare(EventName, fi.Name, true) != 0) //case-insensitive
                continue;
            if (fi.IsStatic)
            {
                if (staticEventHandlers == null)
                    staticEventHandlers = GetStaticEventHandlerList(t, obj);

                object key = fi.GetValue(obj);
                Delegate targets = staticEventHandlers[key];
                if (targets == null)
                {
                    continue;
                }

                var arrDelegates = targets.GetInvocationList();
                if (arrDelegates == null)
                {
                    continue;
                }
                EventInfo ei = t.GetEvent(fi.Name, AllBindings);

                foreach (var e in arrDelegates)
                    ei.RemoveEventHandler(obj, e);
            }
            else
            {
                // non static 
                var ei = t.GetEvent(fi.Name, AllBindings);
                if (ei != null)
                {
                    object val = fi.GetValue(obj);
                    var d = val as Delegate;
                    if (d != null)
                    {
                        var arrDelegates = d.GetInvocationList();
                        foreach (var eh in arrDelegates)
                            ei.RemoveEventHandler(obj, eh);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Clears formHiding, which lets OnFormClosing accept close requests again, then raises this
    /// class's Activated.
    /// </summary>
    internal void FireActivate()
    {
        formHiding = false;
        if (this.Activated != null)
            this.Activated(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns the form to a just-built state. It detaches handlers from this object's event
    /// fields, stops lazy loading, drops all controls and reruns InitializeComponent by reflection.
    /// Removing handlers first keeps those added again by InitializeComponent from running
    /// alongside the old ones. Any exception is swallowed, leaving the form as far as the reset
    /// got.
    /// </summary>
    internal virtual void ResetFormState()
    {
        try
        {
            //force the form into start-up state
            RemoveAllEventHandlers(this);
            RemoveTouchedHandlers();
            this.Controls.Clear();
            this.CallMethod("InitializeComponent");
            this.InitForm(true);     
        }
        catch
        {
        }
        finally
        {
        }
    }

    /// <summary>
    /// Guards FireLoad against reentry from a Load handler.
    /// </summary>
    bool _inFormLoad = false;
    /// <summary>
    /// Raises Load to its subscribers. Only if there are none are Form_Load and MDIForm_Load
    /// called, each only if it is found as a non-public method. The guard is cleared in finally, so
    /// a throwing handler does not block later loads.
    /// </summary>
    internal virtual void FireLoad()
    {
        try
        {
            // Touch handlers are dropped before the reentry check, so any load, however started,
            // also ends lazy loading.
            RemoveTouchedHandlers();

            if (_inFormLoad) return;
            _inFormLoad = true;

            if (Load != null)
            {
                Load(this, EventArgs.Empty);
            }
            else
            {
                CallEventMethod("Form_Load");
                CallEventMethod("MDIForm_Load");
            }
        }
        finally
        {
            _inFormLoad = false;
        }
    }

    bool _inFormInit = false;
    /// <summary>
    /// Unlike FireLoad, this always calls both Form_Initialize and MDIForm_Initialize when found,
    /// because there is no initialize event to raise instead.
    /// </summary>
    internal virtual void FireInitialize()
    {
        try
        {
            if (_inFormInit) return;
            _inFormInit = true;

            CallEventMethod("Form_Initialize");
            CallEventMethod("MDIForm_Initialize");
        }
        finally
        {
            _inFormInit = false;
        }
    }

    /// <summary>
    /// Adds nothing; Activated for this type is raised from WndProc on paint instead.
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
    }

    /// <summary>
    /// Calls a handler method with the usual sender and EventArgs pair, passing this form as the
    /// sender.
    /// </summary>
    private void CallEventMethod(string name)
    {
        this.CallMethod(name, new object[] { this, EventArgs.Empty });
    }

    /// <summary>
    /// Finds a non-public instance method by name on the runtime type and invokes it. A missing
    /// method is silently ignored, and an exception thrown by the method arrives wrapped in
    /// TargetInvocationException.
    /// </summary>
    private void CallMethod(string name, params object[] paramvals)
    {
        MethodInfo mi = this.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
        if (mi != null)
        {
            mi.Invoke(this, paramvals);
        }
    }

    /// <summary>
    /// Undoes MDIChildShow: it shows the child's menu and the parent's menu items again and shifts
    /// controls back down. It does nothing unless MDIChildShow's changes are in effect.
    /// </summary>
    internal void MDIChildHide()
    {
        if (!this.mdiChildState)
            return;

        MDIChildState(true);
        this.mdiChildState = false;
    }

    /// <summary>
    /// Hides the child's own menu strip and the parent's menu items, moving controls up by the menu
    /// height. It is skipped if already applied or if the child has no menu items.
    /// </summary>
    internal void MDIChildShow()
    {
        if (mdiChildState)
            return;

        if (MainMenuStrip == null)
            return;

        if (MainMenuStrip.Items.Count == 0)
            return;

        MDIChildState(false);
        this.mdiChildState = true;
    }

    /// <summary>
    /// True while MDIChildShow's changes are in effect; keeps show and hide from being applied
    /// twice.
    /// </summary>
    internal bool mdiChildState = false;

    /// <summary>
    /// Example: with a 24-pixel menu strip, showMenu false moves each non-filling control up 24
    /// pixels and shrinks the form by 24; true reverses both.
    /// </summary>
    internal void MDIChildState(bool showMenu)
    {
        if (MainMenuStrip == null)
            return;

        MainMenuStrip.Visible = showMenu;
        this.VisibleOfMenu(MdiParent, showMenu);
        this.MenuHeightAdjustChildren(MainMenuStrip.Height * (showMenu ? 1 : -1));
    }

    /// <summary>
    /// Sets every top-level item of the parent's main menu to visible or hidden; nothing happens if
    /// the parent has no main menu.
    /// </summary>
    internal void VisibleOfMenu(System.Windows.Forms.Form mdiParent, bool visible)
    {
        if (mdiParent.MainMenuStrip == null)
            return;
        foreach (ToolStripItem item in mdiParent.MainMenuStrip.Items)
        {
            item.Visible = visible;
        }
    }

    internal void MenuHeightAdjustChildren(int pixels)
    {
        foreach (Control c in this.Controls) 
        {
            // Fill-docked controls resize with the form, so only the others are moved.
            if (c.Dock != DockStyle.Fill)
            {
                c.Top += pixels;
            }
        }
        this.Height = this.Height + pixels;
    }

    /// <summary>
    /// Hides the base Resize so this class decides when its subscribers run.
    /// </summary>
    public new event EventHandler Resize;

    bool _inFormResize = false;
    /// <summary>
    /// Raises this class's Resize before the base processing, discarding exceptions from its
    /// handlers. The guard stays set through base.OnResize, so a resize raised while this one is
    /// handled is dropped, base processing included.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        if (_inFormResize) return;
        _inFormResize = true;
        try
        {
            if (Resize != null)
                Resize(this, e);
        }
        catch (Exception)
        {
        }
        base.OnResize(e);
        _inFormResize = false;
    }

    /// <summary>
    /// formHiding makes OnFormClosing cancel close requests until FireActivate clears it on a later
    /// first paint. For an MDI child, its menu changes are undone after the base hide.
    /// </summary>
    public override void Hide()
    {
        formHiding = true;
        base.Hide();
        MDIChildHide();
    }

    /// <summary>
    /// False until the first WM_PAINT after a load or deactivation; that paint raises Activated.
    /// </summary>
    bool hasActivated = false;
    bool formHiding = false;

    protected override void OnClosed(EventArgs e)
    {
        _formClosing = true;
        base.OnClosed(e);

        if (_datetimeTimer != null)
            _datetimeTimer.Enabled = false;
        if (MdiParent != null)
        {
            MDIChildHide();
        }       
    }

    /// <summary>
    /// Returns the forms from Utils.Forms, leaving out instances of this class flagged
    /// IsDefInstance; forms of other types are always included.
    /// </summary>
    internal IEnumerable<System.Windows.Forms.Form> LiveForms()
    {
        return MigrationSupport.Utils.Forms.Where(f =>
        {
            if (f is Form)
            {
                var form = f as Form;
                return !form.IsDefInstance;
            }
            else
                return true;
        });
    }

    [Browsable(false)]
    public bool IsDefInstance 
    { 
        get { return isDefInstance; }
        set { isDefInstance = value; }
    }

    /// <summary>
    /// Set only by Run. A main instance closes like any other form, even when IsDefInstance is set.
    /// </summary>
    [Browsable(false)]
    public bool IsMainInstance
    {
        get { return isMainInstance; }
        private set { isMainInstance = value; }
    }

    bool isDefInstance = false;
    bool isMainInstance = false;
    /// <summary>
    /// True only while a ShowDialog call runs. It tells OnFormClosing not to re-arm the touch
    /// handlers, which ShowDialog adds itself after the dialog returns.
    /// </summary>
    bool isModal = false;
    bool touchEventsEnabled = false;

    /// <summary>
    /// Raises this class's FormClosing so its handlers can set Cancel before the base is consulted.
    /// </summary>
    void FireFormClosing(FormClosingEventArgs e)
    {
        if (FormClosing != null)
        {
            FormClosing(this, e);
        }
    }

    /// <summary>
    /// Raises Closed, guarded against reentry from a Closed handler.
    /// </summary>
    void FireClosed()
    {
        try
        {
            if (_inFormUnload) return;
            _inFormUnload = true;
            if (Closed != null)
            {
               Closed(this, EventArgs.Empty);
            }
        }
        finally
        {
            _inFormUnload = false;
        }
    }

    private bool _inFormUnload = false;
    bool _inFormClosing = false;

    /// <summary>
    /// Takes one of three paths. While formHiding is set, the close is cancelled. A call made
    /// during a pass already under way goes straight to the base. Otherwise, an instanced form
    /// (IsDefInstance and not the main instance) is never destroyed: once its FormClosing handlers
    /// accept, the real close is cancelled, the form is hidden, marked unloaded and reset, and
    /// Closed is raised. Every other form raises FormClosing, lets the base close it, then raises
    /// Closed. _inFormClosing is cleared on every return of the outer pass.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (formHiding)
        {
            e.Cancel = true;
            return;
        }
        if (_inFormClosing)
        {
            base.OnFormClosing(e);
            return;     // the closing pass under way goes on
        }

        _inFormClosing = true;

        if (isDefInstance && !this.IsMainInstance) //instanced form; the main instance (Run) closes as a non instanced form does
        {
            if (!this.IsMainInstance)
            {
                // Already closed and not yet reloaded: returns without cancelling and without
                // calling the base.
                if (this._closedForm)
                {
                    _inFormClosing = false;
                    return; //already closed
                }
                _closedForm = true;
                FireFormClosing(e);
                if (e.Cancel)
                {
                    _inFormClosing = false;
                    return;
                }
                // Cancelling keeps the window and the object alive for reuse.
                e.Cancel = true;
                // base.Hide skips this class's Hide, so formHiding stays false and MDI menus are
                // left alone here.
                base.Hide();
                // Clearing _formLoaded lets InvokeLoad run again on the next touch.
                this._formLoaded = false;
                ResetFormState();
                // A modal dialog gets its touch handlers from ShowDialog after it returns instead.
                if (!isModal)
                    AddTouchedHandlers();

                FireClosed();
            }
        }
        else //non instanced form
        {
            FireFormClosing(e);
            if (e.Cancel)
            {
                _inFormClosing = false;
                return;
            }
            // Only on this path is the base FormClosing raised, after this class's handlers have
            // had the chance to cancel.
            base.OnFormClosing(e);
            FireClosed();
        }
        _inFormClosing = false;
    }

    /// <summary>
    /// A CenterParent form with no parent and no parent form is centred on the screen. Switching
    /// StartPosition to CenterScreen makes later openings centre the same way.
    /// </summary>
    private void CenterIfNeeded()
    {
        if (this.StartPosition == FormStartPosition.CenterParent && this.Parent == null && this.ParentForm == null)
        {
            this.CenterToScreen();
            this.StartPosition = FormStartPosition.CenterScreen; //force recentering if opened again
        }
    }

    /// <summary>
    /// An MDI child hides its own menu strip and the parent's menu items before it is shown.
    /// </summary>
    public override void Show()
    {
        if (MdiParent != null)
        {
            MDIChildShow();
        }
        CenterIfNeeded();
        base.Show();
    }

    public override DialogResult ShowDialog()
    {
        // isModal is true only while the dialog runs, so an instanced close during it leaves the
        // touch handlers to be armed here after it returns; the next touch then reloads the form.
        isModal = true;
        CenterIfNeeded();
        DialogResult r = base.ShowDialog();
        isModal = false;
        this.AddTouchedHandlers();
        return r;
    }

    public override DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
    {
        // Same steps as the ShowDialog overload without an owner.
        isModal = true;
        CenterIfNeeded();
        DialogResult r = base.ShowDialog(owner);
        isModal = false;
        this.AddTouchedHandlers();
        return r;
    }

    /// <summary>
    /// Ignored once OnClosed has run. If the base close throws, the form is hidden instead, and
    /// _closeFormDelay makes the next first paint in WndProc call Close again.
    /// </summary>
    public override void Close()
    {
        if (!_formClosing)
        {
            try
            {
                base.Close();
            }
            catch {
                base.Hide();
                _closeFormDelay = true;
            }
        }
    }

    /// <summary>
    /// actually make this a _heavy weight_ form
    /// </summary>
    public void Run()
    {
        // Marking the main instance before the loop makes OnFormClosing close it as a
        // non-instanced form. Application.Run returns when this form, the context's main form,
        // closes.
        IsMainInstance = true;
        System.Windows.Forms.Application.Run(new ApplicationContext(this));
    }

    /// <summary>
    /// Set when Close failed; read on WM_PAINT to retry the close.
    /// </summary>
    bool _closeFormDelay = false;
    [System.Security.Permissions.SecurityPermission(
        System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
        // Listen for operating system messages
        switch (m.Msg)
        {
            case WM_SYSCOMMAND:
              // The low four bits of the command word are masked off before comparing; for
              // example, a WParam of 0xF063 gives 0xF060, which equals SC_CLOSE.
              if ((m.WParam.ToInt32() & 0xFFF0) == SC_CLOSE)
                {
                    _UserClose = true;
                }
                break;

            case WM_PAINT:
                // The first paint after a load or deactivation stands in for activation. It either
                // retries a close that failed earlier, returning without passing the paint on, or
                // raises Activated.
                if (!hasActivated)
                {
                    if (_closeFormDelay)
                    {
                       
                        this.Close();
                        return;
                    }
                    hasActivated = true;
                    FireActivate();
                }
                break;
        }
        base.WndProc(ref m);
        // The flag stays true only during base.WndProc, where the close and its FormClosing
        // handlers run, so UserClosing reads true only inside them.
        _UserClose = false;
    }

    protected bool _UserClose;

    /// <summary>
    /// Lets FormClosing handlers tell a close from the window's close button or system menu apart
    /// from one started in code.
    /// </summary>
    [Browsable(false)]
    public bool UserClosing
    {
        get
        {
            return _UserClose;
        }
    }

    private const bool EnableVisualWindowStyles = false;
    /// <summary>
    /// Class style bit that CreateParams ORs in when CloseBox is false.
    /// </summary>
    private const int CP_NOCLOSE_BUTTON = 0x200;
    bool _closeBox = true;

    private const int WM_NULL = 0x0;
    private const int WM_CREATE = 0x1;
    private const int WM_DESTROY = 0x2;
    private const int WM_MOVE = 0x3;
    private const int WM_SIZE = 0x5;
    private const int WM_ACTIVATE = 0x6;
    private const int WM_SETFOCUS = 0x7;
    private const int WM_KILLFOCUS = 0x8;
    private const int WM_ENABLE = 0xA;
    private const int WM_SETREDRAW = 0xB;
    private const int WM_SETTEXT = 0xC;
    private const int WM_GETTEXT = 0xD;
    private const int WM_GETTEXTLENGTH = 0xE;
    private const int WM_PAINT = 0xF;
    private const int WM_CLOSE = 0x10;
    private const int WM_QUERYENDSESSION = 0x11;
    private const int WM_QUIT = 0x12;
    private const int WM_QUERYOPEN = 0x13;
    private const int WM_ERASEBKGND = 0x14;
    private const int WM_SYSCOLORCHANGE = 0x15;
    private const int WM_ENDSESSION = 0x16;
    private const int WM_SYSTEMERROR = 0x17;
    private const int WM_SHOWWINDOW = 0x18;
    private const int WM_CTLCOLOR = 0x19;
    private const int WM_WININICHANGE = 0x1A;
    private const int WM_SETTINGCHANGE = 0x1A;
    private const int WM_DEVMODECHANGE = 0x1B;
    private const int WM_ACTIVATEAPP = 0x1C;
    private const int WM_FONTCHANGE = 0x1D;
    private const int WM_TIMECHANGE = 0x1E;
    private const int WM_CANCELMODE = 0x1F;
    private const int WM_SETCURSOR = 0x20;
    private const int WM_MOUSEACTIVATE = 0x21;
    private const int WM_CHILDACTIVATE = 0x22;
    private const int WM_QUEUESYNC = 0x23;
    private const int WM_GETMINMAXINFO = 0x24;
    private const int WM_PAINTICON = 0x26;
    private const int WM_ICONERASEBKGND = 0x27;
    private const int WM_NEXTDLGCTL = 0x28;
    private const int WM_SPOOLERSTATUS = 0x2A;
    private const int WM_DRAWITEM = 0x2B;
    private const int WM_MEASUREITEM = 0x2C;
    private const int WM_DELETEITEM = 0x2D;
    private const int WM_VKEYTOITEM = 0x2E;
    private const int WM_CHARTOITEM = 0x2F;
    private const int WM_SETFONT = 0x30;
    private const int WM_GETFONT = 0x31;
    private const int WM_SETHOTKEY = 0x32;
    private const int WM_GETHOTKEY = 0x33;
    private const int WM_QUERYDRAGICON = 0x37;
    private const int WM_COMPAREITEM = 0x39;
    private const int WM_COMPACTING = 0x41;
    private const int WM_WINDOWPOSCHANGING = 0x46;
    private const int WM_WINDOWPOSCHANGED = 0x47;
    private const int WM_POWER = 0x48;
    private const int WM_COPYDATA = 0x4A;
    private const int WM_CANCELJOURNAL = 0x4B;
    private const int WM_NOTIFY = 0x4E;
    private const int WM_INPUTLANGCHANGEREQUEST = 0x50;
    private const int WM_INPUTLANGCHANGE = 0x51;
    private const int WM_TCARD = 0x52;
    private const int WM_HELP = 0x53;
    private const int WM_USERCHANGED = 0x54;
    private const int WM_NOTIFYFORMAT = 0x55;
    private const int WM_CONTEXTMENU = 0x7B;
    private const int WM_STYLECHANGING = 0x7C;
    private const int WM_STYLECHANGED = 0x7D;
    private const int WM_DISPLAYCHANGE = 0x7E;
    private const int WM_GETICON = 0x7F;
    private const int WM_SETICON = 0x80;
    private const int WM_NCCREATE = 0x81;
    private const int WM_NCDESTROY = 0x82;
    private const int WM_NCCALCSIZE = 0x83;
    private const int WM_NCHITTEST = 0x84;
    private const int WM_NCPAINT = 0x85;
    private const int WM_NCACTIVATE = 0x86;
    private const int WM_GETDLGCODE = 0x87;
    private const int WM_NCMOUSEMOVE = 0xA0;
    private const int WM_NCLBUTTONDOWN = 0xA1;
    private const int WM_NCLBUTTONUP = 0xA2;
    private const int WM_NCLBUTTONDBLCLK = 0xA3;
    private const int WM_NCRBUTTONDOWN = 0xA4;
    private const int WM_NCRBUTTONUP = 0xA5;
    private const int WM_NCRBUTTONDBLCLK = 0xA6;
    private const int WM_NCMBUTTONDOWN = 0xA7;
    private const int WM_NCMBUTTONUP = 0xA8;
    private const int WM_NCMBUTTONDBLCLK = 0xA9;
    private const int WM_KEYFIRST = 0x100;
    private const int WM_KEYDOWN = 0x100;
    private const int WM_KEYUP = 0x101;
    private const int WM_CHAR = 0x102;
    private const int WM_DEADCHAR = 0x103;
    private const int WM_SYSKEYDOWN = 0x104;
    private const int WM_SYSKEYUP = 0x105;
    private const int WM_SYSCHAR = 0x106;
    private const int WM_SYSDEADCHAR = 0x107;
    private const int WM_KEYLAST = 0x108;
    private const int WM_IME_STARTCOMPOSITION = 0x10D;
    private const int WM_IME_ENDCOMPOSITION = 0x10E;
    private const int WM_IME_COMPOSITION = 0x10F;
    private const int WM_IME_KEYLAST = 0x10F;
    private const int WM_INITDIALOG = 0x110;
    private const int WM_COMMAND = 0x111;
    private const int WM_SYSCOMMAND = 0x112;
    private const int WM_TIMER = 0x113;
    private const int WM_HSCROLL = 0x114;
    private const int WM_VSCROLL = 0x115;
    private const int WM_INITMENU = 0x116;
    private const int WM_INITMENUPOPUP = 0x117;
    private const int WM_MENUSELECT = 0x11F;
    private const int WM_MENUCHAR = 0x120;
    private const int WM_ENTERIDLE = 0x121;
    private const int WM_CTLCOLORMSGBOX = 0x132;
    private const int WM_CTLCOLOREDIT = 0x133;
    private const int WM_CTLCOLORLISTBOX = 0x134;
    private const int WM_CTLCOLORBTN = 0x135;
    private const int WM_CTLCOLORDLG = 0x136;
    private const int WM_CTLCOLORSCROLLBAR = 0x137;
    private const int WM_CTLCOLORSTATIC = 0x138;
    private const int WM_MOUSEFIRST = 0x200;
    private const int WM_MOUSEMOVE = 0x200;
    private const int WM_LBUTTONDOWN = 0x201;
    private const int WM_LBUTTONUP = 0x202;
    private const int WM_LBUTTONDBLCLK = 0x203;
    private const int WM_RBUTTONDOWN = 0x204;
    private const int WM_RBUTTONUP = 0x205;
    private const int WM_RBUTTONDBLCLK = 0x206;
    private const int WM_MBUTTONDOWN = 0x207;
    private const int WM_MBUTTONUP = 0x208;
    private const int WM_MBUTTONDBLCLK = 0x209;
    private const int WM_MOUSEWHEEL = 0x20A;
    private const int WM_MOUSEHWHEEL = 0x20E;
    private const int WM_PARENTNOTIFY = 0x210;
    private const int WM_ENTERMENULOOP = 0x211;
    private const int WM_EXITMENULOOP = 0x212;
    private const int WM_NEXTMENU = 0x213;
    private const int WM_SIZING = 0x214;
    private const int WM_CAPTURECHANGED = 0x215;
    private const int WM_MOVING = 0x216;
    private const int WM_POWERBROADCAST = 0x218;
    private const int WM_DEVICECHANGE = 0x219;
    private const int WM_MDICREATE = 0x220;
    private const int WM_MDIDESTROY = 0x221;
    private const int WM_MDIACTIVATE = 0x222;
    private const int WM_MDIRESTORE = 0x223;
    private const int WM_MDINEXT = 0x224;
    private const int WM_MDIMAXIMIZE = 0x225;
    private const int WM_MDITILE = 0x226;
    private const int WM_MDICASCADE = 0x227;
    private const int WM_MDIICONARRANGE = 0x228;
    private const int WM_MDIGETACTIVE = 0x229;
    private const int WM_MDISETMENU = 0x230;
    private const int WM_ENTERSIZEMOVE = 0x231;
    private const int WM_EXITSIZEMOVE = 0x232;
    private const int WM_DROPFILES = 0x233;
    private const int WM_MDIREFRESHMENU = 0x234;
    private const int WM_IME_SETCONTEXT = 0x281;
    private const int WM_IME_NOTIFY = 0x282;
    private const int WM_IME_CONTROL = 0x283;
    private const int WM_IME_COMPOSITIONFULL = 0x284;
    private const int WM_IME_SELECT = 0x285;
    private const int WM_IME_CHAR = 0x286;
    private const int WM_IME_KEYDOWN = 0x290;
    private const int WM_IME_KEYUP = 0x291;
    private const int WM_MOUSEHOVER = 0x2A1;
    private const int WM_NCMOUSELEAVE = 0x2A2;
    private const int WM_MOUSELEAVE = 0x2A3;
    private const int WM_CUT = 0x300;
    private const int WM_COPY = 0x301;
    private const int WM_PASTE = 0x302;
    private const int WM_CLEAR = 0x303;
    private const int WM_UNDO = 0x304;
    private const int WM_RENDERFORMAT = 0x305;
    private const int WM_RENDERALLFORMATS = 0x306;
    private const int WM_DESTROYCLIPBOARD = 0x307;
    private const int WM_DRAWCLIPBOARD = 0x308;
    private const int WM_PAINTCLIPBOARD = 0x309;
    private const int WM_VSCROLLCLIPBOARD = 0x30A;
    private const int WM_SIZECLIPBOARD = 0x30B;
    private const int WM_ASKCBFORMATNAME = 0x30C;
    private const int WM_CHANGECBCHAIN = 0x30D;
    private const int WM_HSCROLLCLIPBOARD = 0x30E;
    private const int WM_QUERYNEWPALETTE = 0x30F;
    private const int WM_PALETTEISCHANGING = 0x310;
    private const int WM_PALETTECHANGED = 0x311;
    private const int WM_HOTKEY = 0x312;
    private const int WM_PRINT = 0x317;
    private const int WM_PRINTCLIENT = 0x318;
    private const int WM_HANDHELDFIRST = 0x358;
    private const int WM_HANDHELDLAST = 0x35F;
    private const int WM_PENWINFIRST = 0x380;
    private const int WM_PENWINLAST = 0x38F;
    private const int WM_COALESCE_FIRST = 0x390;
    private const int WM_COALESCE_LAST = 0x39F;
    private const int WM_DDE_FIRST = 0x3E0;
    private const int WM_DDE_INITIATE = 0x3E0;
    private const int WM_DDE_TERMINATE = 0x3E1;
    private const int WM_DDE_ADVISE = 0x3E2;
    private const int WM_DDE_UNADVISE = 0x3E3;
    private const int WM_DDE_ACK = 0x3E4;
    private const int WM_DDE_DATA = 0x3E5;
    private const int WM_DDE_REQUEST = 0x3E6;
    private const int WM_DDE_POKE = 0x3E7;
    private const int WM_DDE_EXECUTE = 0x3E8;
    private const int WM_DDE_LAST = 0x3E8;
    private const int WM_USER = 0x400;
    private const int WM_APP = 0x8000;

    /// <summary>
    /// Compared with the WParam of WM_SYSCOMMAND after its low four bits are masked off.
    /// </summary>
    private const int SC_CLOSE = 0xF060;
    
    private const int VB6_Activate = 0x100e;  // interesting this from vb-land.
}

/// <summary>
/// Compares ListView rows by one subitem's text or by the item text, with an optional tie-break
/// over all subitems. The non-generic IComparer lets it be assigned where a ListView takes an
/// IComparer.
/// </summary>
public class ListViewSorter : IComparer<ListViewItem>, IComparer
{
    /// <summary>
    /// When set, rows that are equal in the sort column are ordered by their subitems from the
    /// first onward.
    /// </summary>
    public bool FloatingColumnSort { get; set; }
    public bool ToggleSortOrderBasedOnKey { get; set; }

    /// <summary>
    /// Setting the current key again flips the order when ToggleSortOrderBasedOnKey is set. For
    /// example, with key 2 ascending, setting 2 gives descending and setting 2 again gives
    /// ascending; setting key 3 keeps the current order.
    /// </summary>
    public int SortKey
    {
        get
        {
            return _sort_key;
        }
        set
        {
            if (this.ToggleSortOrderBasedOnKey && _sort_key == value)
            {
                if (_order == SortOrder.Ascending)
                    _order = SortOrder.Descending;
                else
                    _order = SortOrder.Ascending;
            }
            _sort_key = value;
        }
    }

    public SortOrder Order
    {
        get
        {
            return _order;
        }
        set
        {
            _order = value;
        }
    }

    private System.Windows.Forms.SortOrder _order = System.Windows.Forms.SortOrder.Ascending;
    /// <summary>
    /// -1 means no column, so Compare uses the item text.
    /// </summary>
    private int _sort_key = -1;

    public ListViewSorter() : base()
    {
        ToggleSortOrderBasedOnKey = true;
    }
    // Constructor
    public ListViewSorter(System.Windows.Forms.SortOrder order) : this()
    {
        _order = order;
    }
    // Constructor
    public ListViewSorter(System.Windows.Forms.SortOrder order, int sort_key) : this()
    {
        _order = order;
        _sort_key = sort_key;
    }

    /// <summary>
    /// Does not chain to the parameterless constructor; the toggle comes from the argument instead.
    /// </summary>
    public ListViewSorter(System.Windows.Forms.SortOrder order, int sort_key, bool toggleSortBasedOnKey)
    {
        _order = order;
        _sort_key = sort_key;
        ToggleSortOrderBasedOnKey = toggleSortBasedOnKey;
    }

    // Sort Function
    public int Compare(ListViewItem x, ListViewItem y)
    {
        // If the sorting sould stop, return
        if (_order == System.Windows.Forms.SortOrder.None)
            return 0;

        // Nulls are handled before the descending inversion, so they come first in either order.
        int result = 0;

        // Null items sort first
        if (x == null && y == null)
            return 0;
        else if (x == null)
            return -1;
        else if (y == null)
            return 1;

        // Sort by text
        if ((_sort_key > -1) && (x.SubItems.Count == y.SubItems.Count) && _sort_key < x.SubItems.Count)
        {
            // The subitem is used only when the key is in range and both rows have the same
            // subitem count; otherwise the item text is compared. CompareTo compares under the
            // current culture.
            result = x.SubItems[_sort_key].Text.CompareTo(y.SubItems[_sort_key].Text);
        }
        else
        {   // Sort by default
            result = x.Text.CompareTo(y.Text);
        }

        // Invert if descending
        if (_order == System.Windows.Forms.SortOrder.Descending)
            result *= -1;

        // return now if no floating col
        if (!FloatingColumnSort)
            return result;

        // else the C# way ... sort columns not clicked keep the sort as is
        if (result == 0)
        {
            // The tie-break walks x's subitems in order, and the first differing text decides.
            // Example: if x has 3 subitems and y has 2 with the first two equal, at i = 2 y has
            // none, so the result is 1 and x goes after y before any inversion.
            for (int i = 0; i < x.SubItems.Count; i++)
            {
                if ((x.SubItems.Count > i) && (y.SubItems.Count > i))
                {
                    result = x.SubItems[i].Text.CompareTo(y.SubItems[i].Text);
                    if (result != 0)
                    {
                        break;
                    }
                }
                else
                {
                    if (x.SubItems.Count > i)
                        result = 1;
                    else
                        result = -1;
                    break;
                }
            }

            // The tie-break result is inverted separately, because the earlier inversion applied
            // only to the sort-column result.
            if (_order == System.Windows.Forms.SortOrder.Descending)
                result *= -1;
        }

        return result;

    }

    /// <summary>
    /// Arguments that are not ListViewItems become null and so sort first.
    /// </summary>
    int System.Collections.IComparer.Compare(object x, object y)
    {
        return Compare(x as ListViewItem, y as ListViewItem);
    }
}

public class MDIForm : Form
{
    public override Color BackColor
    {
        get
        {
            return base.BackColor;
        }
        // The MDI area is an MdiClient child control, so the colour is also copied to the first
        // MdiClient found among the form's controls.
        set
        {
            base.BackColor = value;
            foreach (Control c in this.Controls)
            {
                if (c is MdiClient)
                {
                    c.BackColor = value;
                    break;
                }
            }
        }
    }
}

}
