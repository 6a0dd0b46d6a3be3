using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BriveVel.keyboard;

namespace BriveVel.win
{
    /// <summary>
    /// Keyboard editor: one RowOfGrid a key, then the editor's controls as the grid's last row.
    /// Apply hands the edited keys to UIControl.
    /// </summary>
    public partial class WindowEdit : Window
    {
        UIControl uicontrol;
        MABuildKeyboard keyboard;

        public WindowEdit(UIControl uicontrol, MABuildKeyboard keyboard)
        {
            InitializeComponent();
            this.uicontrol = uicontrol;
            this.keyboard = keyboard;

            Title = Properties.Resources.menu_edit;
            labelNbRows.Content = Properties.Resources.edit_label_nbrows;
            nbRows.Text = keyboard.getNbKeysByRow().ToString();
            btApply.Content = Properties.Resources.edit_button_apply;
            btApply.ToolTip = Properties.Resources.edit_button_applytip;
            btClose.Content = Properties.Resources.btclose;

            // Copies, so that the live keys stay as they are until Apply.
            int row = 1;
            foreach (Key key in keyboard.getKeysList())
            {
                row = new RowOfGrid(grid, nbItems, uicontrol).addKey(row, key.duplicate());
            }
            // Key row N holds children (N-1)*5 to (N-1)*5+4, so the five controls move after the
            // keys, on the row after the last key; updateNitem leaves them out of the count.
            foreach (UIElement tool in new UIElement[] { labelNbRows, nbRows, nbItems, btApply, btClose })
            {
                grid.Children.Remove(tool);
                grid.Children.Add(tool);
                Grid.SetRow(tool, row);
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Inserted rows stand at their Grid.Row, not at their place among the children.
            List<RowOfGrid> rows = grid.Children.OfType<RowOfGrid>().OrderBy(r => Grid.GetRow(r)).ToList();
            KeyboardSerialized k = new KeyboardSerialized();
            k.nbKeyByRows = Convert.ToInt32(nbRows.Text);
            k.retro = keyboard.getRetro();
            k.rows2 = new KeyDefinitionSerialized[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                k.rows2[i] = new KeyDefinitionSerialized();
                k.rows2[i].keytype = rows[i].keyType;
                k.rows2[i].values = valuesOf(rows[i].tblv.Text, rows[i].tbuv.Text);
                k.rows2[i].sentValues = valuesOf(rows[i].tbls.Text, rows[i].tbus.Text);
            }
            uicontrol.ApplyNewKeys(k);
            Close();
        }

        /// <summary>
        /// An empty upper box is left out, so a one-value key stays one-value.
        /// </summary>
        private static string[] valuesOf(string lower, string upper)
        {
            return String.IsNullOrEmpty(upper) ? new string[] { lower } : new string[] { lower, upper };
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            uicontrol.Edit_Closed();
        }
    }
}
