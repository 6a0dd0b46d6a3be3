/*
 * Builds and edits one row of a five-column key table inside a shared Grid. The RowOfGrid itself
 * is the column-0 cell, holding the key's label and its context menu. addKey adds four more Border
 * cells with text boxes for the lower and upper values and sent values. The code finds rows by
 * position: it treats each row as five consecutive Grid.Children entries, so its index arithmetic
 * and row shifts depend on that grouping. The context menu's insert, remove and replace actions
 * add, delete or refill those cells in place, and the item-count text is refreshed after each
 * change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
namespace BriveVel
{
    public class RowOfGrid:Border
    {
        /// <summary>
        /// The table Grid shared by every row; this class adds to, inserts into and removes from
        /// its Children directly.
        /// </summary>
        Grid grid;
        /// <summary>
        /// Row and column of the most recent add call; both are -1 until a cell has been placed,
        /// and column is 4 after a full addKey.
        /// </summary>
        public int row = -1;
        public int column = -1;
        /// <summary>
        /// Shared count label that updateNitem rewrites after every cell change.
        /// </summary>
        TextBlock nbItems;
        /// <summary>
        /// Copy of the Key's type, set by addType and set again by replace.
        /// </summary>
        public int keyType;
        public Key key;
        /// <summary>
        /// The four value boxes, recorded by addTB for columns 1 to 4; they stay null when only
        /// addType has run, which replace checks for.
        /// </summary>
        public TextBox tblv,tbls,tbuv,tbus;
        public TextBlock label;
        /// <summary>
        /// Set only by insertKey; when true, add puts every cell at a computed index instead of
        /// appending it, and uses the insert style.
        /// </summary>
        bool modeInsert;
        UIControl uicontrol;
        /// <summary>
        /// Only stores references; nothing is put in the grid until addKey, insertKey or addType
        /// runs.
        /// </summary>
        public RowOfGrid(Grid grid, TextBlock nbItems,UIControl uicontrol):base()
        {
            this.grid=grid;
            this.nbItems=nbItems;
            this.uicontrol=uicontrol;
        }
        /// <summary>
        /// Returns a 16-pixel icon. By default it is the image embedded in the assembly under
        /// images/, but if a file of that name exists under images/ relative to the current
        /// directory, that file is loaded instead, so a loose file overrides the built-in icon.
        /// </summary>
        private Image addMenuImage(string imagename)
        {
            Image icon = new Image();
            icon.Width = 16;
            Uri resourceUri = new Uri("/BriveVel;component/images/" + imagename, UriKind.Relative);
            icon.Source = new System.Windows.Media.Imaging.BitmapImage(resourceUri);
            if (File.Exists("images/" + imagename))
            {
                Image ret=new Image();
                System.Windows.Media.Imaging.BitmapImage src = new System.Windows.Media.Imaging.BitmapImage();
                src.BeginInit();
                src.UriSource = new Uri("images/" + imagename, UriKind.Relative);
                src.EndInit();
                ret.Source = src;
                ret.MaxWidth = 16;
                return ret;
            }
            return icon;
        }
        /// <summary>
        /// Right-button handler on the label: makes it bold and powder blue when the context menu
        /// is opened; replace resets this through restoreStyle.
        /// </summary>
        private void changeStyle(object el, RoutedEventArgs e)
        {
            TextBlock tb = (TextBlock)el;
            System.Diagnostics.Debug.WriteLine("Change style");
            tb.FontWeight = FontWeights.Bold;
            tb.Foreground = Brushes.PowderBlue;
        }

        /// <summary>
        /// Sets the label to bold brown; replace calls it with a null event argument, which it does
        /// not use.
        /// </summary>
        private void restoreStyle(object el, RoutedEventArgs e)
        {
            TextBlock tb = (TextBlock)el;
            System.Diagnostics.Debug.WriteLine("Change2 style");
            tb.FontWeight = FontWeights.Bold;
            tb.Foreground = Brushes.Brown;
        }

        /// <summary>
        /// Creates the column-0 label showing the key's text, attaches a context menu whose items
        /// act on this row, then places this Border in the grid through add. Most replace entries
        /// are MenuAddKey items bound to replace with a fixed key type; the F1 to F12 entries go
        /// through ReplaceFxx instead, which maps the header text back to a type.
        /// </summary>
        public void addType(int row, int column, Key k)
        {
            this.key = k;
            Style mystyle = (Style)Application.Current.FindResource("myTableTextBlock");
            label = new TextBlock();
            label.Style = mystyle;
            label.Text = k.toString();
            keyType = k.getKeyType();
            label.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(changeStyle);
            ContextMenu cm = new ContextMenu();
            MenuItem menuEditRemove = new MenuItem();
            menuEditRemove.Icon = addMenuImage("cancel.png");
            menuEditRemove.Click += new RoutedEventHandler(RemoveElem);
            menuEditRemove.Header = Properties.Resources.edit_menu_remove;
            cm.Items.Add(menuEditRemove);
            cm.Items.Add(new Separator());
            MenuItem menuEditInsert = new MenuItem();
            menuEditInsert.Icon = addMenuImage("list-add.png");
            menuEditInsert.Click += new RoutedEventHandler(InsertElem);
            menuEditInsert.Header = Properties.Resources.edit_menu_insert;
            cm.Items.Add(menuEditInsert);
            cm.Items.Add(new Separator());
            MenuItem menuEditFxx = new MenuItem();
            menuEditFxx.Header = Properties.Resources.edit_menu_replace_Fxx;
            // The headers here must be exactly F1 to F12, because ReplaceFxx chooses the key type
            // by comparing the header text.
            for (int i = 1; i <= 12; i++)
            {
                MenuItem temp = new MenuItem();
                temp.Header = "F" + i;
                temp.Click += new RoutedEventHandler(ReplaceFxx);
                menuEditFxx.Items.Add(temp);
            }
            cm.Items.Add(menuEditFxx);
            cm.Items.Add(new Separator());
            menuEditFxx = new MenuItem();
            menuEditFxx.Header = Properties.Resources.edit_menu_replace_updw;
            // Each MenuAddKey carries its key type and calls this row's replace with it when
            // clicked.
            MenuAddKey menuEditUp = new MenuAddKey(Key.KEYTYPE_UP, this.replace);
            menuEditUp.Header = Properties.Resources.edit_menu_replace_up;
            menuEditFxx.Items.Add(menuEditUp);
            menuEditUp = new MenuAddKey(Key.KEYTYPE_DOWN, this.replace);
            menuEditUp.Header = Properties.Resources.edit_menu_replace_down;
            menuEditFxx.Items.Add(menuEditUp);
            menuEditUp = new MenuAddKey(Key.KEYTYPE_LEFT, this.replace);
            menuEditUp.Header = Properties.Resources.edit_menu_replace_left;
            menuEditFxx.Items.Add(menuEditUp);
            menuEditUp = new MenuAddKey(Key.KEYTYPE_RIGHT, this.replace);
            menuEditUp.Header = Properties.Resources.edit_menu_replace_right;
            menuEditFxx.Items.Add(menuEditUp);
            cm.Items.Add(menuEditFxx);
            MenuAddKey menuEditEmptyKey = new MenuAddKey(Key.KEYTYPE_EMPTY_QUARTER, this.replace);
            menuEditEmptyKey.Icon = addMenuImage("change.png");
            menuEditEmptyKey.Header = Properties.Resources.edit_menu_replace_empty_quarter;
            cm.Items.Add(menuEditEmptyKey);
            menuEditEmptyKey = new MenuAddKey(Key.KEYTYPE_EMPTY_HALF, this.replace);
            menuEditEmptyKey.Icon = addMenuImage("change.png");
            menuEditEmptyKey.Header = Properties.Resources.edit_menu_replace_empty_half;
            cm.Items.Add(menuEditEmptyKey);
            menuEditEmptyKey = new MenuAddKey(Key.KEYTYPE_EMPTY, this.replace);
            menuEditEmptyKey.Icon = addMenuImage("change.png");
            menuEditEmptyKey.Header = Properties.Resources.edit_menu_replace_empty;
            cm.Items.Add(menuEditEmptyKey);
            MenuAddKey menuEditTabs = new MenuAddKey(Key.KEYTYPE_TABS, this.replace);
            menuEditTabs.Icon = addMenuImage("change.png");
            menuEditTabs.Header = Properties.Resources.edit_menu_replace_tab;
            cm.Items.Add(menuEditTabs);
            MenuAddKey menuEditCapslock = new MenuAddKey(Key.KEYTYPE_CAPSLOCK, this.replace);
            menuEditCapslock.Icon = addMenuImage("change.png");
            menuEditCapslock.Header = Properties.Resources.edit_menu_replace_capslock;
            cm.Items.Add(menuEditCapslock);
            MenuAddKey menuEditShift = new MenuAddKey(Key.KEYTYPE_SHIFT, this.replace);
            menuEditShift.Icon = addMenuImage("change.png");
            menuEditShift.Header = Properties.Resources.edit_menu_replace_shift;
            cm.Items.Add(menuEditShift);
            MenuAddKey menuEditReturn = new MenuAddKey(Key.KEYTYPE_ENTER, this.replace);
            menuEditReturn.Icon = addMenuImage("change.png");
            menuEditReturn.Header = Properties.Resources.edit_menu_replace_return;
            cm.Items.Add(menuEditReturn);
            MenuAddKey menuEditSpace = new MenuAddKey(Key.KEYTYPE_SPACE, this.replace);
            menuEditSpace.Icon = addMenuImage("change.png");
            menuEditSpace.Header = Properties.Resources.edit_menu_replace_space;
            cm.Items.Add(menuEditSpace);
            MenuAddKey menuEditBS = new MenuAddKey(Key.KEYTYPE_BACKSPACE, this.replace);
            menuEditBS.Icon = addMenuImage("change.png");
            menuEditBS.Header = Properties.Resources.edit_menu_replace_bs;
            cm.Items.Add(menuEditBS);
            MenuItem menuEditMore = new MenuItem();
            menuEditMore.Header = Properties.Resources.edit_menu_replace_more;
            MenuAddKey menuEditAlt = new MenuAddKey(Key.KEYTYPE_ALT, this.replace);
            menuEditAlt.Header = Properties.Resources.edit_menu_replace_alt;
            menuEditMore.Items.Add(menuEditAlt);
            MenuAddKey menuEditCtrl = new MenuAddKey(Key.KEYTYPE_CTRL, this.replace);
            menuEditCtrl.Header = Properties.Resources.edit_menu_replace_ctrl;
            menuEditMore.Items.Add(menuEditCtrl);
            MenuAddKey menuEditAltCtrl = new MenuAddKey(Key.KEYTYPE_ALT_CTRL, this.replace);
            menuEditAltCtrl.Header = Properties.Resources.edit_menu_replace_altctrl;
            menuEditMore.Items.Add(menuEditAltCtrl);
            MenuAddKey menuEditWin = new MenuAddKey(Key.KEYTYPE_WINDOW, this.replace);
            menuEditWin.Header = Properties.Resources.edit_menu_replace_win;
            menuEditMore.Items.Add(menuEditWin);
            MenuAddKey menuEditMoAlt = new MenuAddKey(Key.KEYTYPE_ALT, this.replace);
            menuEditMoAlt.Header = Properties.Resources.edit_menu_replace_alt;
            menuEditMore.Items.Add(menuEditMoAlt);
            menuEditMore.Items.Add(new Separator());
            MenuAddKey menuEditSupp = new MenuAddKey(Key.KEYTYPE_SUPPR, this.replace);
            menuEditSupp.Header = Properties.Resources.edit_menu_replace_supp;
            menuEditMore.Items.Add(menuEditSupp);
            MenuAddKey menuEditIns = new MenuAddKey(Key.KEYTYPE_INSERT, this.replace);
            menuEditIns.Header = Properties.Resources.edit_menu_replace_insert;
            menuEditMore.Items.Add(menuEditIns);
            menuEditMore.Items.Add(new Separator());
            MenuAddKey menuEditPause = new MenuAddKey(Key.KEYTYPE_PAUSE, this.replace);
            menuEditPause.Header = Properties.Resources.edit_menu_replace_pause;
            menuEditMore.Items.Add(menuEditPause);
            MenuAddKey menuEditImpr = new MenuAddKey(Key.KEYTYPE_IMPR, this.replace);
            menuEditImpr.Header = Properties.Resources.edit_menu_replace_impr;
            menuEditMore.Items.Add(menuEditImpr);
            cm.Items.Add(menuEditMore);
            // The label is attached as column 0, which is where this Border itself joins the grid.
            label.ContextMenu = cm;
            add(row,column,label);           
        }

        /// <summary>
        /// Same as addKey, but first switches this row to insert mode, so add puts the five cells
        /// at the index computed from row instead of at the end of Children. The flag stays set for
        /// the life of the row.
        /// </summary>
        public int insertKey(int row,Key k)
        {
            this.modeInsert=true;
            return addKey(row,k);
        }

        /// <summary>
        /// Builds a full row: the label at column 0 via addType, then four text boxes at columns 1
        /// to 4 holding lower value, lower sent value, upper value and upper sent value. Returns
        /// row + 1 so a caller can add rows one after another; for example, a call with row 2 fills
        /// row 2 and returns 3.
        /// </summary>
        public int addKey(int row, Key k)
        {
            Style mystyleField = (Style)Application.Current.FindResource("myTableTextBox");
            Style mystyleTitle = (Style)Application.Current.FindResource("myTableTextBlock");
            int column = 0;
            this.addType(row, column++, k);
            TextBox tblower_value = new TextBox();
            TextBox tblower_sent_value = new TextBox();
            TextBox tbupper_value = new TextBox();
            TextBox tbupper_sent_value = new TextBox();
            tblower_value.Style = mystyleField;
            tblower_sent_value.Style = mystyleField;
            tbupper_value.Style = mystyleField;
            tbupper_sent_value.Style = mystyleField;
            // Index 0 of each array is the lower case and index 1 the upper case; a null or short
            // array leaves the matching boxes empty.
            string[] sv = k.getValues();
            string[] ssv = k.getSentValues();
            if (sv != null && sv.Length > 0)
                tblower_value.Text = sv[0];
            this.addTB(row, column++, tblower_value);
            if (ssv != null && ssv.Length > 0)
                tblower_sent_value.Text = ssv[0];
            this.addTB(row, column++, tblower_sent_value);
            if (sv != null && sv.Length > 1)
                tbupper_value.Text = sv[1];
            this.addTB(row, column++, tbupper_value);
            if (ssv != null && ssv.Length > 1)
                tbupper_sent_value.Text = ssv[1];
            this.addTB(row, column++, tbupper_sent_value);
            // Only standard keys have editable values; every other type shows its values
            // read-only.
            if (k.getKeyType() != Key.KEYTYPE_STANDARD)
            {
                tblower_value.IsEnabled = tblower_sent_value.IsEnabled = tbupper_value.IsEnabled = tbupper_sent_value.IsEnabled = false;
            }
            row++;
            column=0;
            return row;
        }
        /// <summary>
        /// Remembers each box by its column so replace can refill it later, then places it like any
        /// other cell. Column 0 is never a text box, so no field is set for it.
        /// </summary>
        public void addTB(int row,int column,TextBox k)
        {
            if(column==1)
                tblv=k;
            if(column==2)
                tbls=k;
            if(column==3)
                tbuv=k;
            if(column==4)
                tbus=k;
            this.add(row,column,k);
        }

        /// <summary>
        /// The count is a fifth of the child count minus one, since each row contributes five
        /// children; for example, 20 children give "#3 Items". The subtraction leaves one
        /// five-child group out of the count.
        /// </summary>
        public void updateNitem()
        {
            nbItems.Text = "#" + ((grid.Children.Count / 5) - 1).ToString() + " Items";
        }
        /// <summary>
        /// Inserts a placeholder row above this one. The new Key reuses this row's key sender and
        /// has "?" for every value, and the new RowOfGrid gets the same grid, counter label and
        /// uicontrol.
        /// </summary>
        private void InsertElem(Object sender, RoutedEventArgs e)
        {
            // IndexOf finds this row's label cell, so elem is this row itself.
            int selectItem = grid.Children.IndexOf(this);
            RowOfGrid elem = (RowOfGrid)grid.Children[selectItem];
            AKeySender aks = elem.key.getKeySender();
            Key k = new Key(aks, new string[2] { "?", "?" }, new string[2] { "?", "?" }, null);
            // The row number is read before the shift below, so the new row takes this row's old
            // number and this row moves down one.
            int row = Grid.GetRow(elem);
            RowOfGrid newRow=new RowOfGrid(this.grid,this.nbItems,this.uicontrol);
            // Every child from this row's label onward moves down one row, which frees that row
            // number for the new cells.
            for (int i = selectItem; i < grid.Children.Count; i++)
            {
                UIElement ui = grid.Children[i];
                Grid.SetRow(ui, Grid.GetRow(ui) + 1);
            }
            // insertKey places the new cells from index (row-1)*5 on, which lands before this row
            // only when its label sits at that index; for row 4 that is index 15.
            newRow.insertKey(row, k);
        }
        /// <summary>
        /// Removes this row's five cells. Each RemoveAt shifts the rest down, so the same index
        /// reaches the next cell each time. Every later cell then moves up one row, so the rows
        /// stay numbered without a gap and add's insertion index still holds.
        /// </summary>
        private void RemoveElem(Object sender, RoutedEventArgs e)
        {
            int selectItem = grid.Children.IndexOf(this);
            grid.Children.RemoveAt(selectItem);
            grid.Children.RemoveAt(selectItem);
            grid.Children.RemoveAt(selectItem);
            grid.Children.RemoveAt(selectItem);
            grid.Children.RemoveAt(selectItem);
            for (int i = selectItem; i < grid.Children.Count; i++)
            {
                UIElement ui = grid.Children[i];
                Grid.SetRow(ui, Grid.GetRow(ui) - 1);
            }
            updateNitem();
        }

        /// <summary>
        /// Maps the clicked F-key menu item to its key type by header text and hands it to replace;
        /// a header matching none of F1 to F12 changes nothing.
        /// </summary>
        private void ReplaceFxx(Object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            System.Diagnostics.Debug.WriteLine("ReplaceFxx"+mi.Header);
            if (mi.Header.ToString().CompareTo("F1") == 0)
                replace(Key.KEYTYPE_F1);
            else if (mi.Header.ToString().CompareTo("F2") == 0)
                replace(Key.KEYTYPE_F2);
            else if (mi.Header.ToString().CompareTo("F3") == 0)
                replace(Key.KEYTYPE_F3);
            else if (mi.Header.ToString().CompareTo("F4") == 0)
                replace(Key.KEYTYPE_F4);
            else if (mi.Header.ToString().CompareTo("F5") == 0)
                replace(Key.KEYTYPE_F5);
            else if (mi.Header.ToString().CompareTo("F6") == 0)
                replace(Key.KEYTYPE_F6);
            else if (mi.Header.ToString().CompareTo("F7") == 0)
                replace(Key.KEYTYPE_F7);
            else if (mi.Header.ToString().CompareTo("F8") == 0)
                replace(Key.KEYTYPE_F8);
            else if (mi.Header.ToString().CompareTo("F9") == 0)
                replace(Key.KEYTYPE_F9);
            else if (mi.Header.ToString().CompareTo("F10") == 0)
                replace(Key.KEYTYPE_F10);
            else if (mi.Header.ToString().CompareTo("F11") == 0)
                replace(Key.KEYTYPE_F11);
            else if (mi.Header.ToString().CompareTo("F12") == 0)
                replace(Key.KEYTYPE_F12);
        }

        /// <summary>
        /// Changes this row's key to the given type and refreshes the label and value boxes from
        /// what the Key then reports. The child at this row's own index is this object, so el and
        /// this name the same row.
        /// </summary>
        private void replace(int keytype)
        {
            int selectItem = grid.Children.IndexOf(this);
            RowOfGrid el=(RowOfGrid)grid.Children[selectItem];
            el.keyType = keytype;
            System.Diagnostics.Debug.WriteLine("el=>" + el.ToString());
            // The Key supplies the values for the new type; the boxes below are refilled from
            // getValues and getSentValues after this call.
            el.key.setKeyType(keytype);
            label.Text = el.key.toString();
            string[] sv = el.key.getValues();
            string[] ssv = el.key.getSentValues();
            // Undoes the right-click highlight set by changeStyle.
            restoreStyle(label, null);
            // The boxes are null if the row was built with addType alone; in that case only the
            // label and the key change.
            if (el.tbls != null && el.tblv != null && el.tbus != null && el.tbuv != null)
            {
                // All four boxes are cleared first, so values from the old type do not remain when
                // the new type supplies fewer.
                el.tblv.Text = "";
                el.tbuv.Text = el.tbls.Text = el.tbus.Text = "";
                if (sv != null && sv.Length > 0)
                    el.tblv.Text = sv[0];
                if (sv != null && sv.Length > 1)
                    el.tbuv.Text = sv[1];
                if (ssv != null && ssv.Length > 0)
                    el.tbls.Text = ssv[0];
                if (ssv != null && ssv.Length > 1)
                    el.tbus.Text = ssv[1];
                // Same rule as addKey: only the standard type is editable.
                if (keytype == Key.KEYTYPE_STANDARD)
                {
                    el.tbls.IsEnabled = true;
                    el.tblv.IsEnabled = true;
                    el.tbus.IsEnabled = true;
                    el.tbuv.IsEnabled = true;
                }
                else
                {
                    el.tbls.IsEnabled = false;
                    el.tblv.IsEnabled = false;
                    el.tbus.IsEnabled = false;
                    el.tbuv.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Places one cell of this row at the given row and column. Column 0 is this Border itself;
        /// other columns are wrapped in a new Border styled by column, with myTableTDR for column 4
        /// and myTableTDN for the rest. Each call also appends one Auto column definition and one
        /// Auto row definition to the grid.
        /// </summary>
        public void add(int row, int column, UIElement elem)
        {
            this.column = column;
            this.row = row;
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cd);

            RowDefinition rd = new RowDefinition();
            rd.Height = GridLength.Auto;
            grid.RowDefinitions.Add(rd);

            if (column == 0)
            {
                this.Padding = new Thickness(0);
                this.Child = elem;
                if (!this.modeInsert)
                {
                    grid.Children.Add(this);
                    this.Style = (Style)Application.Current.FindResource("myTableTD");
                }
                else
                {
                    // The insert index assumes five children per row in row order; for row 3 the
                    // label goes to index 10 and its other cells to 11 to 14.
                    grid.Children.Insert((row-1) * 5, this);
                    this.Style = (Style)Application.Current.FindResource("myTableTDInsert");
                }
                Grid.SetColumn(this, column);
                Grid.SetRow(this, row);
            }
            else
            {
                Border cell = new Border();
                cell.Padding = new Thickness(0);
                cell.Child = elem;
                if (column == 4)
                    cell.Style = (Style)Application.Current.FindResource("myTableTDR");
                else
                    cell.Style = (Style)Application.Current.FindResource("myTableTDN");
                if (!this.modeInsert)
                {
                    grid.Children.Add(cell);
                }
                else
                {
                    // In insert mode the column style is replaced by the insert style, so all five
                    // cells of an inserted row look alike.
                    cell.Style = (Style)Application.Current.FindResource("myTableTDInsert");
                    grid.Children.Insert((row-1) * 5 + column, cell);
                }
                // The order of Children only matters to the index lookups; the visible position
                // comes from these attached row and column values.
                Grid.SetColumn(cell, column);
                Grid.SetRow(cell, row);
            }
            // The count is refreshed after every cell, so during addKey it runs five times.
            updateNitem();
        }
    }
}
