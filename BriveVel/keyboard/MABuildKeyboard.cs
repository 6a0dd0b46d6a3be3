namespace BriveVel.keyboard
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Controls;


    /// <summary>
    /// Build a keyboard aggregating a list of keys
    /// </summary>
    public class MABuildKeyboard : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Static, so every MABuildKeyboard instance shares one key list and one shift state.
        /// </summary>
        private static ArrayList keysList = new ArrayList();  // list of keys
        /// <summary>
        /// Toggles between 0 and 1 and is pushed to every key through setNum.
        /// </summary>
        private static int shiftStatus = 0;  // 0 initial else SHIFT_CAPS...
        /// <summary>
        /// True after a shift press: the next ordinary key click toggles shift back, so shift lasts
        /// for one key.
        /// </summary>
        private static bool restoreShift = false;
        private AKeySender ks;
        private int keyByRow = 10;
        private int retro = 15;
        private Action defaction;

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: retries the combine until no other thread has swapped the handler in
            // between.
            add
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.propertyChanged, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.propertyChanged, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ks">keystoke sender</param>
        public MABuildKeyboard(AKeySender ks)
        {
            this.ks = ks;
            // The default action for value keys, which undoes a pending one-shot shift after each
            // click.
            this.defaction = new Action(this.click);
        }

        /// <summary>
        /// Allow to display a suggestion
        /// </summary>
        /// <param name="s">Suggestion keys</param>
        public void apply_Suggestion(string s)
        {
            Key k = new Key();
            k.apply_Suggestion(s, ks);
        }

        /// <summary>
        /// Allow to insert a new key at specific row position with single displayed and sent value
        /// </summary>
        /// <param name="row">Position</param>
        /// <param name="values">Displayed value</param>
        /// <param name="ksvalues">sent value</param>
        public void Insert(int row, string[] values, string[] ksvalues)
        {
            // ArrayList.Insert throws if row is negative or greater than Count.
            Key k = new Key(ks, values, ksvalues, defaction);
            keysList.Insert(row, k);
            k.PropertyChanged += new PropertyChangedEventHandler(changeEvent);
        }

        /// <summary>
        ///  Allow to add a new key at end with single displayed and sent value
        /// </summary>
        /// <param name="values">Displayed value</param>
        /// <param name="ksvalues">sent value</param>
        public void Add(string[] values, string[] ksvalues)
        {
            Key k = new Key(ks, values, ksvalues, defaction);
            keysList.Add(k);
            k.PropertyChanged += new PropertyChangedEventHandler(changeEvent);
        }

        /// <summary>
        /// Allow to add a new key at end with displayed and sent value array
        /// </summary>
        /// <param name="values">displayed and sent value array</param>
        public void Add(string[] values)
        {
            Key k = new Key(ks, values, null, defaction);
            keysList.Add(k);
            k.PropertyChanged += new PropertyChangedEventHandler(changeEvent);
        }

        /// <summary>
        /// Allow to add a new key at end with key type
        ///  // Key.KEYTYPE_SHIFT, 
        /// //Key.KEYTYPE_CAPSLOCK
        ///  ... empty key
        /// </summary>
        /// <param name="keyType">key type</param>
        public void Add(int keyType)
        {
            // Key types that match no branch below (for example empty keys) get the default click
            // action.
            Action ac = new Action(this.click);
            if (keyType == Key.KEYTYPE_SHIFT)
            {
                ac = new Action(this.shift);
            }
            else if (keyType == Key.KEYTYPE_CAPSLOCK)
            {
                ac = new Action(this.caplock);
            }
            else if (keyType == Key.KEYTYPE_CTRL)
            {
                ac = new Action(this.ctrl);
            }
            else if (keyType == Key.KEYTYPE_ALT)
            {
                ac = new Action(this.alt);
            }
            else if (keyType == Key.KEYTYPE_ALT_CTRL)
            {
                ac = new Action(this.altctrl);
            }
            else if (keyType == Key.KEYTYPE_WINDOW)
            {
                ac = new Action(this.win);
            }

            Key k = new Key(ks, keyType, ac);
            keysList.Add(k);
            k.PropertyChanged += new PropertyChangedEventHandler(changeEvent);
        }

        /// <summary>
        /// Allow to add a new key at end with single displayed  value and specific action
        /// </summary>
        /// <param name="value">single displayed value</param>
        /// <param name="action">specific action</param>
        public void Add(string value, Action action)
        {
            Key k = new Key(ks, value, action);
            keysList.Add(k);
            k.PropertyChanged += new PropertyChangedEventHandler(changeEvent);
        }

        /// <summary>
        /// Any change on a key is re-raised as a change of the whole keyboard.
        /// </summary>
        private void changeEvent(object sender, PropertyChangedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Object A has found a change of " + e.PropertyName + " on third object B");
            OnPropertyChanged();
        }

        protected void OnPropertyChanged()
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
            {
                // Raised with null event args, so handlers must not read PropertyName.
                handler(this, null);
            }
        }

        public void click()
        {

            if (restoreShift)
            {
                shift();
                restoreShift = false;
            }

        }
        public void ctrl()
        {
            Key.isCTRL = true;
        }
        public void alt()
        {
            Key.isALT = true;
        }
        public void altctrl()
        {
            Key.isALTCTRL = true;
        }
        public void win()
        {
            Key.isWIN = true;
        }

        /// <summary>
        /// Caps lock toggles shift like shift does, but clears the restore flag so the state
        /// persists across clicks.
        /// </summary>
        public void caplock()
        {
            shift();
            restoreShift = false;
        }

        public void shift()
        {
            restoreShift = true;
            // 0 becomes 1 and 1 becomes 0, so a second press restores the initial values.
            shiftStatus = (shiftStatus + 1) % 2;
            foreach (Key k in keysList)
            {
                k.setNum(shiftStatus);
            }
        }

        public void setNbKeysByRow(int number)
        {
            keyByRow = number;
        }
        public int getNbKeysByRow()
        {
            return keyByRow;
        }

        public void setRetro(int retro)
        {
            this.retro = retro;
        }

        public int getRetro()
        {
            return retro;
        }

        /// <summary>
        /// Sets the panel width to the widest run of keyByRow consecutive keys. With keyByRow 3 and
        /// widths 40, 40, 80, 40, the first run gives 160; the last key alone is a partial run and
        /// never counted. keyByRow must not be 0, because the modulo would divide by zero.
        /// </summary>
        private void reinitWidth(WrapPanel keysPanel)
        {
            double maxWidthGroup = 0;
            double widthGroup = 0;

            int cpt = 0;
            // calc nb keys by row
            foreach (Key key in keysList)
            {
                cpt++;
                widthGroup += key.Width;
                if (cpt % keyByRow == 0)
                {
                    // Max width for 1 row
                    if (widthGroup > maxWidthGroup)
                    {
                        maxWidthGroup = widthGroup;
                    }
                    widthGroup = 0;
                }
            }

            keysPanel.Width = maxWidthGroup;
        }

        internal void AddToWrapPanel(WrapPanel keysPanel)
        {
            // The width must be set before nbRows runs, because nbRows divides by it.
            keysPanel.Width = keyByRow * Key.WIDTH;
            foreach (Key key in keysList)
            {
                keysPanel.Children.Add(key);
            }
            keysPanel.Height = nbRows(keysPanel) * Key.HEIGHT;

        }


        /// <summary>
        /// Rounds the total key width up to whole panel widths. For example, a total of 1050 on a
        /// panel 500 wide gives 2 with 50 left over, so 3 rows.
        /// </summary>
        public int nbRows(WrapPanel keysPanel)
        {
            // total width for all keys
            double totalWidth = 0;
            foreach (Key key in keysList)
            {
                totalWidth += key.Width;
            }

            // total width / key panel width 
            int rows = (int)(totalWidth / keysPanel.Width);
            if (totalWidth % keysPanel.Width != 0)
            {
                rows += 1;
            }

            return rows;
        }

        internal void RemoveToWrapPanel(WrapPanel keysPanel)
        {
            foreach (Key key in keysList)
            {
                keysPanel.Children.Remove(key);

            }
            // Leaves the panel one row high and zero wide. It also empties the shared list, so
            // later Add calls start a fresh keyboard.
            keysPanel.Height = Key.HEIGHT;
            keysPanel.Width = 0;
            keysList.RemoveRange(0, keysList.Count);
        }

        public int Count()
        {
            return keysList.Count;
        }

        /// <summary>
        /// Returns the live shared list, not a copy.
        /// </summary>
        public ArrayList getKeysList()
        {
            return keysList;
        }

    }
}
