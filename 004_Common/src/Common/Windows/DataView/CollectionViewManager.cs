/*
 * A WinForms user control that lists the entities of a repository on the left and shows the
 * selected entity's generated editor in a flow panel on the right. Assigning Repository registers
 * the Context on every entity's DataView, pointing it at the flow panel, and then fills the list
 * through RefreshListBox. A selection change either builds the editor once or refreshes it for the
 * newly active item. The add and remove buttons change the repository and rebuild the list. In
 * checked mode a CheckedListBox replaces the plain list, the buttons are hidden, and ticked
 * entities are kept in CheckedItems.
 */
using EVRALIX.Common.DataView;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Repositories;
using System.ComponentModel;

namespace Common.Windows.DataView
{
    public class CollectionViewManager<T> : UserControl
        where T : class, IDataViewContainer, IIdentifiable, ICloneable
    {
        /// <summary>
        /// Points at whichever of listBox1 or checkedListBox1 the constructor chose. With the
        /// parameterless constructor it stays null, and RefreshListBox returns early.
        /// </summary>
        public ListBox ListControl;

        private IContainer components;
        private Button btnAdd;
        private Button btnRemove;
        private ListBox listBox1;
        private CheckedListBox checkedListBox1;
        private Panel panel1;
        private Panel panel3;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel2;
        private BufferedFlowLayoutPanel defaultFlowLayoutPanel;

        private EntityRepository<T> _repository;
        /// <summary>
        /// Each assignment runs InitializeDataView, which adds the Context to every entity again
        /// and calls OnAdd once per entity.
        /// </summary>
        public EntityRepository<T> Repository
        {
            get { return _repository; }
            set
            {
                _repository = value;
                InitializeDataView();
            }
        }

        /// <summary>
        /// The name used to add and look up this manager's DataView context on each entity.
        /// </summary>
        public string Context { get; private set; }

        public Action<T> OnAdd { get; set; }
        public Action<T> OnRemove { get; set; }
        public Action<T> OnSelect { get; set; }
        public Action<T> OnCheck { get; set; }

        public bool UseCheckedListBox { get; private set; }

        private List<T> _checkedItems;
        public List<T> CheckedItems
        {
            get
            {
                return _checkedItems;
            }
            // A null value becomes an empty list, so CheckedListBox_ItemCheck can call Contains
            // and Add without a null check.
            set
            {
                if (value == null)
                {
                    _checkedItems = new List<T>();
                }
                else
                {
                    _checkedItems = value;
                }
            }
        }


        /// <summary>
        /// Reading this has a side effect. If nothing is selected and the list has items, it
        /// selects index 0, which can raise the list's selection events. It returns null only when
        /// the list is empty.
        /// </summary>
        public T ActiveItem
        {
            get
            {
                if (ListControl.SelectedItem == null && ListControl.Items.Count > 0)
                {
                    var l = ListControl;
                    if (l != null)
                    {
                        l.SelectedIndex = 0;
                    }
                }
                return ListControl.SelectedItem as T;
            }
        }

        public CollectionViewManager(string context, EntityRepository<T> repository, Action<T> onAdd = null, bool useCheckedListBox = false, List<T> checkedItems = null)
        {
            InitializeComponent();
            ApplyListBoxLayout();

            UseCheckedListBox = useCheckedListBox;
            Context = context;
            OnAdd = onAdd;

            // Checked mode hides panel3, which holds the add and remove buttons, so entities can
            // be ticked but not created or deleted here.
            if (UseCheckedListBox)
            {
                ListControl = checkedListBox1;
                listBox1.Visible = false;
                panel3.Visible = false;
            }
            else
            {
                ListControl = listBox1;
                checkedListBox1.Visible = false;
            }

            // The list control is chosen above, before this assignment triggers
            // InitializeDataView. CheckedItems is set first, so RefreshListBox shows the passed
            // items as checked during this assignment.
            CheckedItems = checkedItems;
            Repository = repository;
        }

        /// <summary>
        /// default constructor for designer.
        /// </summary>
        public CollectionViewManager()
        {
            InitializeComponent();
            ApplyListBoxLayout();
        }

        /// <summary>
        /// Force both lists into the same pixel box and install +/- to match
        /// the tools toolbar look. Called after InitializeComponent.
        /// </summary>
        private void ApplyListBoxLayout()
        {
            // Both lists are capped at 250 px tall, matching the fixed height given to row 0
            // below.
            listBox1.MaximumSize = new System.Drawing.Size(0, 250);
            checkedListBox1.MaximumSize = new System.Drawing.Size(0, 250);
            // Replaces the designer's first two row styles: row 0 is fixed at 250 px and row 1
            // sizes to the button panel. The designer's third row is left unchanged.
            tableLayoutPanel2.RowStyles[0] = new RowStyle(SizeType.Absolute, 250F);
            tableLayoutPanel2.RowStyles[1] = new RowStyle(SizeType.AutoSize);

            // + / - font size boost
            var bigFont = new System.Drawing.Font(btnAdd.Font.FontFamily, 14F, System.Drawing.FontStyle.Bold);
            btnAdd.Font = bigFont;
            btnRemove.Font = bigFont;

            btnAdd.Text = "+";
            btnRemove.Text = "−";
            btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // A 6 px bottom padding lifts the enlarged glyph toward the centre of the 42x42
            // button.
            btnAdd.Padding = new Padding(0, 0, 0, 6);
            btnRemove.Padding = new Padding(0, 0, 0, 6);
            btnAdd.AutoSize = true;
            btnRemove.AutoSize = true;
            btnAdd.UseCompatibleTextRendering = false;
            btnRemove.UseCompatibleTextRendering = false;

            var tip = new ToolTip();
            tip.SetToolTip(btnAdd, "Add to list");
            tip.SetToolTip(btnRemove, "Remove from list");
        }

        /// <summary>
        /// Appends the filter to this manager's context on every entity, but only the active item's
        /// UI is redrawn here.
        /// </summary>
        public void AddFilter(ControlFilter filter)
        {
            foreach (var entity in Repository)
            {
                entity.DataView.AsDynamic()[Context].AddFilter(filter);
            }

            // T already implements IDataViewContainer, so this test fails only when ActiveItem is
            // null.
            if (ActiveItem is IDataViewContainer containerOfActiveItem)
            {
                containerOfActiveItem.DataView.AsDynamic().RefreshUI();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (ListControl.SelectedItem != null)
            {
                DialogResult result = MessageBox.Show("Do you want to delete the current class?",
                    "Confirm Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result == DialogResult.Yes)
                {
                    T selectedItem = (T)ListControl.SelectedItem;

                    // OnRemove runs before Repository.Remove, so the handler still sees the item
                    // in the repository.
                    OnRemove?.Invoke(selectedItem); // Notify the removal 

                    Repository.Remove(selectedItem);

                    RefreshListBox();
                    // After the rebuild, the first remaining item is selected so the editor panel
                    // is not left showing the deleted entity.
                    if (ListControl.Items.Count > 0)
                    {
                        var l = ListControl;
                        if (l != null)
                        {
                            l.SelectedItem = l.Items[0];
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select a custom tracer to delete.", "No Selection", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The checked list is filled item by item, because each entry carries its check state. The
        /// plain list is bound through DataSource. Handlers are detached during the rebuild so
        /// clearing and refilling raises no selection or check callbacks. The selection handler is
        /// then called once by hand to bring the editor panel in line.
        /// </summary>
        public void RefreshListBox()
        {
            if (ListControl is null)
                return;
            if (ListControl is CheckedListBox clb)
            {
                clb.SelectedValueChanged -= listBox1_SelectedValueChanged;
                clb.ItemCheck -= CheckedListBox_ItemCheck;
                clb.Items.Clear();
                foreach (var item in Repository.ClassList)
                {
                    // Contains uses T's equality, so an item counts as ticked only if an equal
                    // object is in CheckedItems.
                    clb.Items.Add(item, CheckedItems != null && CheckedItems.Contains(item));
                }
                clb.Refresh();
                clb.SelectedValueChanged += listBox1_SelectedValueChanged;
                clb.ItemCheck += CheckedListBox_ItemCheck;
            }
            else
            {
                var l = ListControl;
                if (l != null)
                {
                    l.SelectedValueChanged -= listBox1_SelectedValueChanged;
                    // Clearing DataSource first forces WinForms to rebind even when ClassList is
                    // the same list instance as before.
                    l.DataSource = null;
                    l.DataSource = Repository.ClassList;
                    l.DisplayMember = "Name";
                    l.SelectedValueChanged += listBox1_SelectedValueChanged;
                }
            }
            listBox1_SelectedValueChanged(null, null);

        }

        /// <summary>
        /// Creates an entity with empty arguments and registers the Context on it exactly as
        /// InitializeDataView does. It then rebuilds the list, selects the new entity and redraws
        /// its editor.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Create the new ClassDefinition and set it as the active item
            T newItem = Repository.CreateClass("", "");

            newItem.DataView.AsDynamic().AddContext(
                defaultFlowLayoutPanel,
                Array.Empty<ControlFilter>(),
                Context, "");
            newItem.DataView.AsDynamic()[Context].ParentControl = defaultFlowLayoutPanel;

            OnAdd?.Invoke(newItem);

            // Refresh the ListBox to display the new item
            RefreshListBox();

            // Select the newly added item
            int newIndex = Repository.ClassList.IndexOf(newItem);
            // IndexOf returns -1 if the new entity is not in ClassList, and in that case the
            // selection is left as RefreshListBox set it.
            if (newIndex >= 0)
            {
                var l = ListControl;
                if (l != null)
                {
                    l.SelectedIndex = newIndex;
                }
            }

            if (ActiveItem is not null)
            {
                ActiveItem.DataView.AsDynamic().RefreshUI(defaultFlowLayoutPanel);
            }
        }

        /// <summary>
        /// The first active item builds the editor and adds it to the empty panel. Later selections
        /// only refresh it. OnSelect fires only in the refresh branch, so it is not called for the
        /// very first selection. An empty list clears the panel.
        /// </summary>
        private void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ActiveItem is not null)
            {
                if (defaultFlowLayoutPanel.Controls.Count < 1)
                {
                    // Create the UI using the ActiveItem's DataView dynamically
                    defaultFlowLayoutPanel.Controls.Add(ActiveItem.DataView.AsDynamic().CreateUI(Context));
                }
                else
                {
                    // Refresh the UI using the ActiveItem's DataView dynamically
                    ActiveItem.DataView.AsDynamic().RefreshUI(Context);
                    OnSelect?.Invoke(ActiveItem);
                }
            }
            else
            {
                defaultFlowLayoutPanel.Controls.Clear();
            }
        }

        /// <summary>
        /// OnAdd is called here for entities that already exist, so a callback passed to the
        /// constructor also runs for each entity already in the repository.
        /// </summary>
        private void InitializeDataView()
        {
            // Initialize DataView contexts and populate UI
            foreach (var t in Repository)
            {
                t.DataView.AsDynamic().AddContext(
                    defaultFlowLayoutPanel,
                    Array.Empty<ControlFilter>(),
                    Context, "");
                t.DataView.AsDynamic()[Context].ParentControl = defaultFlowLayoutPanel;
                OnAdd?.Invoke(t);
            }

            // On the first assignment the list has not been filled yet, so ActiveItem is null and
            // this is skipped. The editor is then built by the handler call at the end of
            // RefreshListBox.
            if (defaultFlowLayoutPanel.Controls.Count < 1 && ActiveItem is not null)
            {
                defaultFlowLayoutPanel.Controls.Add(ActiveItem.DataView.AsDynamic().CreateUI(Context));
            }

            // Subscribe to events
            if (ListControl != null)
            {
                // Removing before adding keeps repeated Repository assignments from subscribing
                // the handler more than once.
                ListControl.SelectedValueChanged -= listBox1_SelectedValueChanged;
                ListControl.SelectedValueChanged += listBox1_SelectedValueChanged;
            }


            RefreshListBox();
        }

        /// <summary>
        /// ItemCheck fires before the box changes state, so CheckedItems is updated from e.NewValue
        /// rather than from the control. An Indeterminate value changes nothing, but OnCheck is
        /// still called.
        /// </summary>
        private void CheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (ListControl is CheckedListBox clb
                && clb.Items[e.Index] is T item
                )
            {
                switch (e.NewValue)
                {
                    case CheckState.Checked:
                        if(!CheckedItems.Contains(item))
                            CheckedItems.Add(item);
                        break;
                    case CheckState.Unchecked:
                        if(CheckedItems.Contains(item))
                            CheckedItems.Remove(item);
                        break;
                }
                OnCheck?.Invoke(item);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// listBox1 and checkedListBox1 are both placed in cell (0,0). The constructor hides the
        /// one that is not used.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionViewManager<>));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.defaultFlowLayoutPanel = new BufferedFlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer1.Panel1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Panel1MinSize = 180;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.defaultFlowLayoutPanel);
            this.splitContainer1.Panel2MinSize = 350;
            this.splitContainer1.Size = new System.Drawing.Size(600, 450);
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.SplitterDistance = 215;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.listBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkedListBox1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(200, 448);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnRemove);
            this.panel3.Controls.Add(this.btnAdd);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 320);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 128);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Location = new System.Drawing.Point(56, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(42, 42);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Location = new System.Drawing.Point(4, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(42, 42);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 20;
            this.listBox1.Location = new System.Drawing.Point(3, 3);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(200, 314);
            this.listBox1.TabIndex = 1;
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.ItemHeight = 20;
            this.checkedListBox1.Location = new System.Drawing.Point(3, 3);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(200, 314);
            this.checkedListBox1.TabIndex = 1;
            // 
            // defaultFlowLayoutPanel
            // 
            this.defaultFlowLayoutPanel.AutoScroll = true;
            this.defaultFlowLayoutPanel.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.defaultFlowLayoutPanel.AutoSize = true;
            this.defaultFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.defaultFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.defaultFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.defaultFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.defaultFlowLayoutPanel.Name = "defaultFlowLayoutPanel";
            this.defaultFlowLayoutPanel.Padding = new System.Windows.Forms.Padding(3, 0, 10, 3);
            this.defaultFlowLayoutPanel.Size = new System.Drawing.Size(400, 450);
            this.defaultFlowLayoutPanel.TabIndex = 7;
            this.defaultFlowLayoutPanel.WrapContents = false;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 100);
            // 
            // CollectionViewManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CollectionViewManager";
            this.Size = new System.Drawing.Size(600, 450);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

            this.Dock = DockStyle.Fill; // Base UserControl docks in its parent
        }
    }

}
