/*
 * A WPF on-screen keyboard key: a StackPanel holding a bordered TextBlock label, set up by a key
 * type code that fixes its width, its display labels and the brace-coded strings it emits, such as
 * {ENTER}. A click plays a press effect and records plain typed text in the shared static word and
 * prevword, used for suggestion replacement. It then wraps the string with any pending Alt, Ctrl,
 * AltGr or Win flag and hands it to the AKeySender, or runs the license callback instead. Sizes
 * live in static fields shared by all keys and are read when a key is built, so resizing affects
 * keys built afterward. When the static repeat flag is set, a send starts a background thread that
 * resends until stopRepeat clears the flag or 30 resends pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;


namespace BriveVel
{
    /*
     
New StackPanel with a black border written in normal letter with a possible sub-letter
     
     */
    public class Key : StackPanel, INotifyPropertyChanged
    {
        /// <summary>
        /// Pixel step for increaseSize and decreaseSize; setSize adds it once before calling
        /// decreaseSize, so the net change is zero and the requested width is kept.
        /// </summary>
        public static int STEPSIZE = 2;
        /// <summary>
        /// When true, sendToSender hands each string to startRepeat instead of sending it once.
        /// </summary>
        public static bool repeat = false;
        /// <summary>
        /// True while no repeat loop runs; startRepeat begins a loop only when it is true. It is
        /// volatile because loopRepeat reads it on a background thread while stopRepeat sets it
        /// from the mouse handler.
        /// </summary>
        public static volatile bool noRepetitionKey = true;
        /// <summary>
        /// When false, every send is replaced by a call to checklicense; setCheckLicense sets both
        /// together.
        /// </summary>
        public static bool statuslicense = true ;
        /// <summary>
        /// Type codes compared against keyType by setConfigurationByKeyType, MouseDownHandler and
        /// toString. They are distinct but not in declaration order, e.g. ESCAPE is 27 while
        /// EXPRESS is 36.
        /// </summary>
        public static int KEYTYPE_STANDARD = 0;
        public static int KEYTYPE_ENTER = 1;
        public static int KEYTYPE_SPACE = 2;
        public static int KEYTYPE_SHIFT = 3;
        public static int KEYTYPE_CAPSLOCK = 4;
        public static int KEYTYPE_TABS = 5;
        public static int KEYTYPE_BACKSPACE = 6;
        public static int KEYTYPE_EMPTY = 7;
        public static int KEYTYPE_EMPTY_HALF = 8;
        public static int KEYTYPE_SPECIFIC = 9;
        public static int KEYTYPE_EMPTY_QUARTER = 10;
        public static int KEYTYPE_F1 = 11;
        public static int KEYTYPE_F2 = 12;
        public static int KEYTYPE_F3 = 13;
        public static int KEYTYPE_F4 = 14;
        public static int KEYTYPE_F5 = 15;
        public static int KEYTYPE_F6 = 16;
        public static int KEYTYPE_F7 = 17;
        public static int KEYTYPE_F8 = 18;
        public static int KEYTYPE_F9 = 19;
        public static int KEYTYPE_F10 = 20;
        public static int KEYTYPE_F11 = 21;
        public static int KEYTYPE_F12 = 22;
        public static int KEYTYPE_LEFT = 23;
        public static int KEYTYPE_RIGHT = 24;
        public static int KEYTYPE_UP = 25;
        public static int KEYTYPE_DOWN = 26;
        public static int KEYTYPE_SUPPR = 31;
        public static int KEYTYPE_INSERT = 32;
        public static int KEYTYPE_PAGE_UP = 34;
        public static int KEYTYPE_PAGE_DOWN = 35;
        public static int KEYTYPE_FIN = 33;
        public static int KEYTYPE_EXPRESS = 36;
        public static int KEYTYPE_ESCAPE = 27;
        public static int KEYTYPE_CTRL = 28;
        public static int KEYTYPE_ALT = 29;
        public static int KEYTYPE_ALT_CTRL = 30;
        public static int KEYTYPE_WINDOW = 37;
        public static int KEYTYPE_PAUSE = 38;
        public static int KEYTYPE_IMPR = 39;
        /// <summary>
        /// Space bar width in pixels; unlike the other widths it does not scale with WIDTH.
        /// </summary>
        private static int SPACEWIDTH = 150;

        /// <summary>
        /// Current unit size shared by every key; the resize methods keep WIDTH and HEIGHT equal,
        /// and wider keys use multiples of WIDTH.
        /// </summary>
        public static int WIDTH = 30;
        public static int HEIGHT = 30;

        /// <summary>
        /// Recomputed by the resize methods and read only when a key is built, so existing keys
        /// keep their font and corner radius.
        /// </summary>
        private static int FONTSIZE = 15;
        private static int CORNERSIZE = 5;

        /// <summary>
        /// Index into values and ksvalues of the shown label; it stays -1 unless build gets a
        /// non-empty values array, and then ordinary keys send nothing on a click.
        /// </summary>
        private int num = -1;
        private int keyType = KEYTYPE_STANDARD;

        /// <summary>
        /// Pending one-shot modifiers read by getAltCtrlToString. The first set flag, in the order
        /// Alt, Ctrl, AltGr, Win, wraps the next sent string and is then cleared.
        /// </summary>
        public static bool isCTRL = false;
        public static bool isALT = false;
        public static bool isALTCTRL = false;
        public static bool isWIN = false;
        /// <summary>
        /// Plain text typed since the last reset, shared by all keys; apply_Suggestion erases this
        /// many characters. prevword holds the last appended piece so a backspace can remove it
        /// whole.
        /// </summary>
        public static string word = "";
        public static string prevword = "";

        /// <summary>
        /// Callback run on each click, after sending for ordinary keys and in place of sending for
        /// modifier and specific keys.
        /// </summary>
        private Action action;


        /*
        Upper case and left upper letter

        First string => Main value<br />
        Rest of array      => possible upper letter<br />
        Rest of array    => left upper letter<br />
        For exemple "a", "A", "Â"
         */
        String[] values;
        /*
        Upper case and left upper letter

        First string => Main value<br />
        Rest of array      => possible upper letter<br />
        Rest of array    => left upper letter<br />
        For exemple "a", "A", "Â"
         */
        String[] ksvalues;

        TextBlock label;

        /// <summary>
        /// Inner border box; it stays null until build creates it, so setConfigurationByKeyType
        /// skips the visibility and handler changes when build first calls it.
        /// </summary>
        Border bd;

        AKeySender ks;

        /// <summary>
        /// Raised after each send, with the sent string passed as the property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Grows the shared size by STEPSIZE while the old WIDTH is under 50, and scales font and
        /// corner radius by newWidth / 30. At WIDTH 30 it gives 32, rap 1.0667, FONTSIZE
        /// (int)(16.0) = 16 and CORNERSIZE 5. At WIDTH 42 the factor 20 applies: 44, FONTSIZE 29,
        /// CORNERSIZE 7. From 48 it reaches 50, and it returns false from then on.
        /// </summary>
        public bool increaseSize()
        {
            int newWidth = WIDTH + STEPSIZE;
            double rap = (newWidth) / 30.0;
            if (WIDTH < 50)
            {
                if (WIDTH > 40)
                {
                    FONTSIZE = (int)(rap * 20);

                }
                else
                {
                    FONTSIZE = (int)(rap * 15);

                }
                CORNERSIZE = (int)(rap * 5);
                WIDTH = HEIGHT = newWidth;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string value)
        {

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(value));
            }
        }

        /// <summary>
        /// WIDTH is first set to width + STEPSIZE so decreaseSize steps back to width and
        /// recomputes font and corner. For 40: WIDTH becomes 42, then decreaseSize gives 40,
        /// FONTSIZE (int)(1.333 × 20) = 26 and CORNERSIZE 6. If width + STEPSIZE is 28 or less,
        /// decreaseSize does nothing and HEIGHT is left unchanged.
        /// </summary>
        public void setSize(int width)
        {
            WIDTH = width + STEPSIZE;
            decreaseSize();
        }

        /// <summary>
        /// Sets the license state and the callback that sendToSender runs while the state is false.
        /// </summary>
        public static void setCheckLicense(bool status, System.Action actionLicense)
        {
            statuslicense = status;
            checklicense = actionLicense;
        }

        /// <summary>
        /// Returns the shared unit WIDTH, not this key's own Width.
        /// </summary>
        public int getSize()
        {
            return WIDTH;
        }

        /// <summary>
        /// Shrinks by STEPSIZE while the old WIDTH is over 28; rap &gt; 0 blocks zero or negative
        /// sizes. From 30 it gives 28, rap 0.933, FONTSIZE (int)(14.0) = 14 and CORNERSIZE 4, and
        /// from 28 it returns false.
        /// </summary>
        public bool decreaseSize()
        {
            int newWidth = WIDTH - STEPSIZE;
            double rap = (newWidth) / 30.0;
            if (WIDTH > 28 && rap > 0)
            {
                if (WIDTH > 40)
                {
                    FONTSIZE = (int)(rap * 20);
                }
                else
                {
                    FONTSIZE = (int)(rap * 15);

                }
                CORNERSIZE = (int)(rap * 5);
                WIDTH = HEIGHT = newWidth;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs no build, so the key has no border, label, values or click handler.
        /// </summary>
        public Key()
        {
        }

        /// <summary>
        /// Starts from the static FONTSIZE at construction; the type-code and single-string
        /// constructors replace it with 10 × HEIGHT / 30.
        /// </summary>
        private int fontSize = FONTSIZE;

        /// <summary>
        /// Sets Width, labels and sent strings for the current keyType. Fixed types overwrite
        /// whatever values and ksvalues build was given, while SPECIFIC keeps the width its
        /// constructor set.
        /// </summary>
        private void setConfigurationByKeyType()
        {

            if (keyType == KEYTYPE_SPACE)
            {

                // ksvalues is null, so a click sends the label " " through setWord, and the space
                // clears word.
                this.Width = SPACEWIDTH;
                this.values = new String[] { " " };
                this.ksvalues = null;
            }
            else if (keyType == KEYTYPE_ENTER)
            {
                this.Width = 2 * WIDTH;
                this.values = new String[] { "Return" };
                this.ksvalues = new String[] { "{ENTER}" };
            }
            else if (keyType == KEYTYPE_SHIFT)
            {
                // No sent strings; MouseDownHandler only runs action for Shift.
                this.Width = 2 * WIDTH;
                this.values = new String[] { "Shift" };
                this.ksvalues = null;
            }

            else if (keyType == KEYTYPE_BACKSPACE)
            {
                this.Width = WIDTH;
                this.values = new String[] { "BS" };
                this.ksvalues = new String[] { "{BACKSPACE}" };
            }
            else if (keyType == KEYTYPE_TABS)
            {
                // Integer arithmetic: with WIDTH 30 this is 15 + 30 = 45. The second sent string
                // is used only when num is 1.
                this.Width = WIDTH / 2 + WIDTH;
                this.values = new String[] { "<-\n ->" };
                this.ksvalues = new String[] { "{TAB}", "^{TAB}" };
            }
            else if (keyType == KEYTYPE_EMPTY)
            {
                // Blank placeholders used as gaps in a row; the block below hides their border.
                this.Width = WIDTH;
                this.values = new String[] { "" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_EMPTY_HALF)
            {
                this.Width = WIDTH / 2;
                this.values = new String[] { "" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_EMPTY_QUARTER)
            {
                this.Width = WIDTH / 4;
                this.values = new String[] { "" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_CAPSLOCK)
            {
                this.Width = 2 * WIDTH;
                this.values = new String[] { "Caps\nLock" };
                this.ksvalues = new String[] { "{CAPSLOCK}" };
            }
            else if (keyType == KEYTYPE_F1)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F1" };
                this.ksvalues = new String[] { "{F1}" };
            }
            else if (keyType == KEYTYPE_F2)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F2" };
                this.ksvalues = new String[] { "{F2}" };
            }
            else if (keyType == KEYTYPE_F3)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F3" };
                this.ksvalues = new String[] { "{F3}" };
            }
            else if (keyType == KEYTYPE_F4)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F4" };
                this.ksvalues = new String[] { "{F4}" };
            }
            else if (keyType == KEYTYPE_F5)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F5" };
                this.ksvalues = new String[] { "{F5}" };
            }
            else if (keyType == KEYTYPE_F6)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F6" };
                this.ksvalues = new String[] { "{F6}" };
            }
            else if (keyType == KEYTYPE_F7)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F7" };
                this.ksvalues = new String[] { "{F7}" };
            }
            else if (keyType == KEYTYPE_F8)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F8" };
                this.ksvalues = new String[] { "{F8}" };
            }
            else if (keyType == KEYTYPE_F9)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F9" };
                this.ksvalues = new String[] { "{F9}" };
            }
            else if (keyType == KEYTYPE_F10)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F10" };
                this.ksvalues = new String[] { "{F10}" };
            }
            else if (keyType == KEYTYPE_F11)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F11" };
                this.ksvalues = new String[] { "{F11}" };
            }
            else if (keyType == KEYTYPE_F12)
            {
                this.Width = WIDTH;
                this.values = new String[] { "F12" };
                this.ksvalues = new String[] { "{F12}" };
            }
            else if (keyType == KEYTYPE_UP)
            {
                this.Width = WIDTH;
                this.values = new String[] { "↑" };
                this.ksvalues = new String[] { "{UP}" };
            }
            else if (keyType == KEYTYPE_DOWN)
            {
                this.Width = WIDTH;
                this.values = new String[] { "↓" };
                this.ksvalues = new String[] { "{DOWN}" };
            }
            else if (keyType == KEYTYPE_LEFT)
            {
                this.Width = WIDTH;
                this.values = new String[] { "←" };
                this.ksvalues = new String[] { "{LEFT}" };
            }
            else if (keyType == KEYTYPE_RIGHT)
            {
                this.Width = WIDTH;
                this.values = new String[] { "→" };
                this.ksvalues = new String[] { "{RIGHT}" };
            }
            else if (keyType == KEYTYPE_ALT)
            {
                // Modifier keys send nothing themselves; a click only runs their action.
                this.Width = WIDTH;
                this.values = new String[] { "Alt" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_CTRL)
            {
                this.Width = WIDTH;
                this.values = new String[] { "Ctrl" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_ALT_CTRL)
            {
                this.Width = WIDTH;
                this.values = new String[] { "AltGr" };
                this.ksvalues = new String[] { "" };
            }
            else if (keyType == KEYTYPE_ESCAPE)
            {
                this.Width = WIDTH;
                this.values = new String[] { "Esc" };
                this.ksvalues = new String[] { "{ESCAPE}" };
            }
            else if (keyType == KEYTYPE_SUPPR)
            {
                this.Width = WIDTH;
                // The label text comes from the application's string resources.
                this.values = new String[] { BriveVel.Properties.Resources.key_supp };
                this.ksvalues = new String[] { "{DELETE}" };
            }
            else if (keyType == KEYTYPE_INSERT)
            {
                this.Width = WIDTH;
                this.values = new String[] { "Ins" };
                this.ksvalues = new String[] { "{INSERT}" };
            }
            else if (keyType == KEYTYPE_PAGE_UP)
            {
                this.Width = WIDTH;
                this.values = new String[] { "⇑" };
                this.ksvalues = new String[] { "{PGUP}" };
            }
            else if (keyType == KEYTYPE_PAGE_DOWN)
            {
                this.Width = WIDTH;
                this.values = new String[] { "⇓" };
                this.ksvalues = new String[] { "{PGDN}" };
            }
            else if (keyType == KEYTYPE_WINDOW)
            {
                this.Width = WIDTH;
                this.values = new String[] { "Win" };
                this.ksvalues = new String[] { "" };

            }

            else if (keyType == KEYTYPE_PAUSE)
            {
                this.Width = WIDTH / 2 + WIDTH;
                this.values = new String[] { "Pause" };
                this.ksvalues = new String[] { "{PAUSE}" };

            }
            else if (keyType == KEYTYPE_IMPR)
            {
                this.Width = WIDTH / 2 + WIDTH;
                this.values = new String[] { BriveVel.Properties.Resources.key_impr};
                this.ksvalues = new String[] { "{PRINTSCREEN}" };

            }
            else if (keyType == KEYTYPE_STANDARD)
            {
                // The width grows by one unit per three characters of the first label: "a" and
                // "ab" give 1 × WIDTH, while "abc" and "Hello" give 2 × WIDTH.
                if (values != null && values.Length > 0)
                {
                    this.Width = WIDTH * (values[0].Length / 3 + 1);
                }
                else
                {
                    this.Width = WIDTH;
                }
            }
            // Only on calls after build, such as from setKeyType, are background, visibility and
            // click handler brought in line with the type.
            if (bd != null)
            {
                if (keyType == KEYTYPE_EMPTY || keyType == KEYTYPE_EMPTY_HALF || keyType == KEYTYPE_EMPTY_QUARTER)
                {
                    this.SetValue(StackPanel.BackgroundProperty, Brushes.Transparent);
                    bd.Visibility = System.Windows.Visibility.Hidden;
                    // Gap keys lose their click handler, so clicking them does nothing.
                    Mouse.RemoveMouseDownHandler(this, MouseDownHandler);
                }
                else
                {
                    this.SetValue(StackPanel.BackgroundProperty, Brushes.Black);
                    bd.Visibility = System.Windows.Visibility.Visible;
                    // build already added the handler; removing it first keeps it to one.
                    Mouse.RemoveMouseDownHandler(this, MouseDownHandler);
                    Mouse.AddMouseDownHandler(this, MouseDownHandler);
                }
            }
        }

        /// <summary>
        /// The new object's values and ksvalues are still null here, so build passes nulls and
        /// setConfigurationByKeyType supplies the labels and width. With HEIGHT 30 the font is 10,
        /// and with HEIGHT 45 it is 15.
        /// </summary>
        public Key(AKeySender ks, int keyType, System.Action action)
        {
            this.keyType = keyType;
            this.Height = HEIGHT;
            double rap = (HEIGHT) / 30.0;
            this.fontSize = (int)(10 * rap);
            this.action = action;
            build(ks, values, ksvalues, action);
        }

        /// <summary>
        /// Standard key whose click sends the current label; the Width set here is replaced by the
        /// label-length rule in setConfigurationByKeyType.
        /// </summary>
        public Key(AKeySender ks, String[] values, System.Action action)
        {
            this.Width = WIDTH;
            this.Height = HEIGHT;
            this.fontSize = FONTSIZE;
            build(ks, values, null, action);
        }

        /// <summary>
        /// Like the labels-only constructor, but ksvalues[i] is sent instead of values[i] when
        /// present.
        /// </summary>
        public Key(AKeySender ks, String[] values, String[] ksvalues, System.Action action)
        {
            this.Width = WIDTH;
            this.Height = HEIGHT;
            this.fontSize = FONTSIZE;
            build(ks, values, ksvalues, action);
        }

        /// <summary>
        /// A SPECIFIC key shows value as its label; its click only runs action, so value itself is
        /// never sent.
        /// </summary>
        public Key(AKeySender ks, String value, System.Action action)
        {
            this.keyType = KEYTYPE_SPECIFIC;
            this.Height = HEIGHT;
            double rap = (HEIGHT) / 30.0;
            this.fontSize = (int)(10 * rap);
            this.action = action;
            // Integer division rounds the width down to whole units, and one unit is the least. For
            // "Hello" with fontSize 10 and WIDTH 30, (6 × 10) / 30 = 2, so the width is 60; "X"
            // gives 0 and so 30.
            this.Width = WIDTH * Math.Max(1, Math.Abs((value.Length + 1) * fontSize / WIDTH));
            build(ks, new String[] { value }, null, action);
        }

        /// <summary>
        /// Stores the arguments, then runs setConfigurationByKeyType before creating the border so
        /// that the border is sized from the configured Width. The border is 4 pixels smaller in
        /// each direction, matching its 2-pixel margin on every side.
        /// </summary>
        private void build(AKeySender ks, String[] values, String[] ksvalues, System.Action action)
        {
            this.action = action;
            this.values = values;
            this.ksvalues = ksvalues;
            this.ks = ks;
            setConfigurationByKeyType();


            this.Margin = new Thickness(0);
            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            this.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
            this.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);


            bd = new Border();
            bd.Margin = new Thickness(2);
            // Vertical gradient from DarkCyan at the bottom to Cyan at the top for the key
            // outline.
            LinearGradientBrush brushbd = new LinearGradientBrush();
            brushbd.StartPoint = new Point(0, 1);
            brushbd.EndPoint = new Point(0, 0);
            GradientStopCollection gsc = new GradientStopCollection();
            GradientStop gs = new GradientStop();
            gs.Color = Colors.DarkCyan;
            gs.Offset = 0.0;
            gsc.Add(gs);
            gs = new GradientStop();
            gs.Color = Colors.Cyan;
            gs.Offset = 1.0;
            gsc.Add(gs);
            brushbd.GradientStops = gsc;

            bd.BorderBrush = brushbd;
            bd.SetValue(Border.CornerRadiusProperty, new CornerRadius(CORNERSIZE));
            bd.SetValue(Border.BackgroundProperty, Brushes.LightGray);
            bd.BorderThickness = new Thickness(2);
            bd.Width = Width - 4;
            bd.Height = Height - 4;


            label = new TextBlock();
            label.FontFamily = new System.Windows.Media.FontFamily("Arial Unicode MS");
            label.Foreground = Brushes.Black;
            label.SetValue(Control.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Center);
            label.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);
            label.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            label.FontSize = this.fontSize;
            // Weight follows the shared WIDTH at build time: over 40 is extra bold, 30 to 40 is
            // bold, and below 30 is normal.
            if (WIDTH > 40) label.FontWeight = FontWeights.ExtraBold;
            else if (WIDTH >= 30) label.FontWeight = FontWeights.Bold;
            else label.FontWeight = FontWeights.Normal;
            // Shows the first label and selects index 0; otherwise num stays -1 and the label is
            // blank.
            if (this.values != null && this.values.Length > 0)
            {
                this.num = 0;
                label.Text = this.values[this.num];
            }



            // Gap keys get no click handler; all other types get one here, which
            // setConfigurationByKeyType keeps single on later calls.
            if (keyType == KEYTYPE_EMPTY || keyType == KEYTYPE_EMPTY_HALF || keyType == KEYTYPE_EMPTY_QUARTER)
            {
                this.SetValue(StackPanel.BackgroundProperty, Brushes.Transparent);
                bd.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                bd.Visibility = System.Windows.Visibility.Visible;
                Mouse.AddMouseDownHandler(this, MouseDownHandler);
            }

            bd.Child = label;

            this.Children.Add(bd);
        }

        /// <summary>
        /// Passes the same array references, not copies, to the standard constructor, then
        /// reapplies the type. For fixed types, setKeyType replaces those arrays on the copy. The
        /// copy uses the current shared sizes.
        /// </summary>
        public Key duplicate()
        {

            Key copy = new Key(this.ks, this.values, this.ksvalues, this.action);
            copy.setKeyType(this.keyType);
            return copy;

        }

        /// <summary>
        /// Out-of-range or negative indexes, or a null or empty values array, are ignored. An
        /// accepted index changes both the shown label and the entry of ksvalues that a click
        /// sends.
        /// </summary>
        public void setNum(int num)
        {
            if (num >= 0 && values != null && values.Length > 0 && num < values.Length)
            {
                this.num = num;
                label.Text = values[num];
            }

        }

        /// <summary>
        /// Re-shows the label at the current num, as after setValues; if the new array is too
        /// short, num and the label stay as they were.
        /// </summary>
        public void setNum()
        {
            setNum(num);
        }

        /// <summary>
        /// Run by sendToSender in place of any send while statuslicense is false.
        /// </summary>
        public static Action checklicense;

        /// <summary>
        /// One frame of the press animation. Step 0 turns the background yellow and step 9 restores
        /// light gray. Steps before nbstep / 2 add 3 to the font size and later steps subtract 3.
        /// With nbstep 10, steps 0–4 add 15 and steps 5–9 remove 15, so the size ends where it
        /// began.
        /// </summary>
        public void showEffect(int nbstep, int i)
        {
            if (i == 0)
            {
                bd.SetValue(Border.BackgroundProperty, Brushes.Yellow);
            }
            else if (i == 9)
            {
                bd.SetValue(Border.BackgroundProperty, Brushes.LightGray);
            }
            if (i >= (nbstep / 2))
            {
                label.FontSize -= 3;
            }
            else
            {
                label.FontSize += 3;
            }
        }

        /// <summary>
        /// Wraps s with at most one pending modifier and clears that flag: with isCTRL set, "a"
        /// becomes "{CTRLDOWN}a{CTRLUP}". If both Alt and Ctrl are set, only Alt is applied and
        /// Ctrl waits for the next key.
        /// </summary>
        private String getAltCtrlToString(String s)
        {
            String alt = "";
            if (isALT)
            {
                isALT= false;
                alt = "{ALTDOWN}" + s + "{ALTUP}";
            }
            else if (isCTRL)
            {
                isCTRL = false;
                alt = "{CTRLDOWN}" + s + "{CTRLUP}";
            }
            else if (isALTCTRL )
            {
                isALTCTRL = false;
                alt = "{ALTDOWN}{CTRLDOWN}" + s + "{CTRLUP}{ALTUP}";
            }
            else if (isWIN)
            {
                isWIN = false;
                alt = "{LWINDOWN}" + s + "{LWINUP}";
            }
            else
            {
                alt = s;
            }
            return alt;
        }

        private void setWord(String s)
        {
            // Locks on this key while word and prevword are updated.
            lock (this)
            {
                // A backspace removes the whole last piece, or one character if there is none. For
                // example, word "abc" with prevword "c" becomes "ab", and a further backspace "a".
                if (s.CompareTo("{BACKSPACE}") == 0)
                {
                    int nb = 1;
                    if (prevword.Length > 0) nb = prevword.Length;
                    if (word.Length > 0)
                    {
                        word = word.Substring(0, word.Length - nb);
                    }
                    prevword = "";
                    Debug.WriteLine("Erase " + nb + " character(s) into word ");
                }
                else
                {
                    // Plain pieces accumulate: "a" then "b" gives word "ab". Any piece with a
                    // brace or a space, such as "{TAB}" or " ", clears both fields, so word holds
                    // only text typed since the last such key.
                    prevword = s;
                    word = word + prevword;
                    if (s.Contains("{") || s.Contains("}") || s.Contains(" "))
                    {
                        word = "";
                        prevword = "";
                        Debug.WriteLine("Reset word");
                    }
                }
            }
            Debug.WriteLine("Send: " + s);
            // The modifier wrapping is applied only to what is sent, so word keeps the unwrapped
            // text; the raw s is passed along as basevalue.
            sendToSender(getAltCtrlToString(s), s, true);
            Debug.WriteLine("word =" + word);
        }

        /// <summary>
        /// Starts a 10-step press animation driven by showEffect, then acts by type. Modifier and
        /// specific keys only run action. Caps Lock runs action, then sends its string directly,
        /// without setWord or modifier wrapping. All others send ksvalues[num] if it exists, or
        /// else values[num], then run action.
        /// </summary>
        void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            
            MyEffect myEffect = new MyEffect();
            Action<int, int> effect = showEffect;
            myEffect.MyEffectAsync(10, this, effect);
            
            if (keyType == KEYTYPE_SHIFT || keyType == KEYTYPE_SPECIFIC || keyType == KEYTYPE_ALT || keyType == KEYTYPE_WINDOW || keyType == KEYTYPE_ALT_CTRL || keyType == KEYTYPE_CTRL)
            {

                this.action();
            }
            else if (keyType == KEYTYPE_CAPSLOCK)
            {
                this.action();
                if (ksvalues != null && ksvalues.Length > num)
                {
                    Debug.WriteLine("Send: " + ksvalues[num]);
                    sendToSender(ksvalues[num], "", true);
                }
            }
            else
            {
                // With num at -1 there is no label, so nothing is sent, but action still runs.
                if (num >= 0)
                {
                    if (ksvalues != null && ksvalues.Length > num)
                    {
                        setWord(ksvalues[num]);
                    }
                    else
                    {
                        setWord(values[num]);
                    }
                }

                this.action();
            }

        }

        /// <summary>
        /// Layout types return a fixed name; other types return their first label, such as "F1", or
        /// "" when there is none.
        /// </summary>
        public String toString()
        {
            if (keyType == KEYTYPE_ENTER) return "ENTER";
            if (keyType == KEYTYPE_SPACE) return "SPACE";
            if (keyType == KEYTYPE_SHIFT) return "SHIFT";
            if (keyType == KEYTYPE_CAPSLOCK) return "CAPSLOCK";
            if (keyType == KEYTYPE_TABS) return "TABS";
            if (keyType == KEYTYPE_BACKSPACE) return "BS";
            if (keyType == KEYTYPE_EMPTY) return "EMTPY";
            if (keyType == KEYTYPE_EMPTY_HALF) return "EMPTY-1/2";
            if (keyType == KEYTYPE_EMPTY_QUARTER) return "EMPTY-1/4";
            if (keyType == KEYTYPE_STANDARD) return "STANDARD";
            if (keyType == KEYTYPE_SPECIFIC) return "SPECIFIC";
            if (values != null && values.Length > 0)

                return values[0];
            return "";
        }

        public AKeySender getKeySender()
        {
            return this.ks;
        }

        public int getKeyType()
        {
            return keyType;
        }

        /// <summary>
        /// Re-runs the type configuration; fixed types replace the labels, sent strings and Width,
        /// and the border size is left as build set it.
        /// </summary>
        public void setKeyType(int keyType)
        {
            Debug.WriteLine("setKeyType => " + keyType);
            this.keyType = keyType;
            setConfigurationByKeyType();
        }

        public string[] getValues()
        {
            return values;
        }

        /// <summary>
        /// When there are no sent strings, this returns a two-slot copy of the first two labels.
        /// Any slot without a label stays null.
        /// </summary>
        public string[] getSentValues()
        {
            string[] vals;
            // Shift and specific keys return ksvalues as is, even when null. For labels {"a", "A",
            // "Â"} with no sent strings, the result is {"a", "A"}.
            if (ksvalues == null && keyType != KEYTYPE_SHIFT && keyType != KEYTYPE_SPECIFIC)
            {
                vals = new string[2];
                for (int i = 0; (values != null && i < values.Length && i < vals.Length); i++)
                {
                    vals[i] = values[i];
                }

            }
            else
            {
                vals = ksvalues;
            }
            return vals;
        }

        /// <summary>
        /// Replaces the labels and refreshes the shown one; the key's width is not recomputed.
        /// </summary>
        public void setValues(String[] values)
        {
            this.values = values;
            setNum();
        }



        /// <summary>
        /// Replaces the strings a click sends, indexed by num like the labels; the display does not
        /// change.
        /// </summary>
        public void setSentValues(String[] values)
        {
            this.ksvalues = values;
        }

        #region REPLAY STRING

        #region SENDKEY
        /// <summary>
        /// With licensing off, only the callback runs: nothing is sent and no event is raised.
        /// Otherwise the string is either handed to the repeat loop or sent once, and
        /// PropertyChanged is raised in both cases.
        /// </summary>
        private void sendToSender(String value, String basevalue, bool translate)
        {
            if (!statuslicense)
            {
                checklicense();
            }
            else
            {
                Debug.WriteLine("Send: " + value);
                if (repeat) { this.startRepeat(value, basevalue, translate); }
                else
                {
                    if (ks != null) ks.send(value, translate);
                }

                this.OnPropertyChanged(value);
            }

        }

        #endregion SENDKEY
        #region REPETITION KEY
         /// <summary>
         /// Mouse handler form of stopRepeat; the sender is cast to UIElement only to log its type.
         /// </summary>
         public static void stopRepeat(object sender, MouseButtonEventArgs e) {
            UIElement me = (UIElement)sender;
            Debug.WriteLine(string.Format("{0:yyyy/M/d HH:mm:ss}", DateTime.Now) + "." + DateTime.Now.Millisecond + "stopRepeat: from => " + me.GetType());
            Key.stopRepeat();
        }

         /// <summary>
         /// Makes a running loopRepeat leave its loop at the next check, and lets startRepeat start
         /// a new loop.
         /// </summary>
         public static void stopRepeat() {
            noRepetitionKey = true;
            Debug.WriteLine(string.Format("{0:yyyy/M/d HH:mm:ss}", DateTime.Now) + "." + DateTime.Now.Millisecond + "   STOP REPEAT: repeat => (" + repeat + ") isRepeatFree=" + noRepetitionKey);
        }
    
        /// <summary>
        /// Ignored while a loop runs. The flag is cleared before the thread starts, so a second
        /// press cannot start another one. The string and options are handed to the thread through
        /// the instance fields at the end of the class.
        /// </summary>
        public void startRepeat(String value, String basevalue, bool translate)
        {
            if (!noRepetitionKey) return;
            noRepetitionKey = false;
            if (ks != null) ks.activeLastWindow();
            this._senddata = value;
            this._translate = translate;
            this._basevalue = basevalue;
           
            Debug.WriteLine(string.Format("{0:yyyy/M/d HH:mm:ss}", DateTime.Now) + "." + DateTime.Now.Millisecond + ": startRepeat: repeat => (" + repeat + ") isRepeatFree=" + noRepetitionKey + " for" + _senddata);
            var thread = new Thread(new ThreadStart(this.loopRepeat));
            thread.Start();
             
        }
        /// <summary>
        /// Sends once, waits 150 ms, then resends every 20 ms until stopped or 30 resends pass: at
        /// most 31 sends over about 750 ms. It then sets the flag back to true so a new repeat can
        /// begin.
        /// </summary>
        public void loopRepeat()
        {
            lock (this)
            {
                Debug.WriteLine(string.Format("{0:yyyy/M/d HH:mm:ss}", DateTime.Now) + "." + DateTime.Now.Millisecond + ":  begin loopRepeat()");
                int v = 0;
                if (ks != null) { ks.sendagain(_senddata, _translate); }
                Thread.Sleep(150);
                Debug.WriteLine(string.Format("{0:yyyy/M/d HH:mm:ss}", DateTime.Now) + "." + DateTime.Now.Millisecond + ":  loopRepeat()");
                while (v < 30 && !noRepetitionKey)
                {
                    v++;
                    if (ks != null) { ks.sendagain(_senddata, _translate); }
                    Debug.WriteLine("CounterEvent = " + v + "  _senddata=" + _senddata);
                    Thread.Sleep(20);

                }
                noRepetitionKey = true;
            }
        }
#endregion REPETITION KEY
        /// <summary>
        /// Erases the typed word with one backspace per character, sending the first through send
        /// and the rest through sendagain, then types s followed by a space and clears word. For
        /// word "hel" and s "hello", it sends three backspaces and then "hello{SPACE}". It uses the
        /// given ks and bypasses sendToSender, so no license check, modifier wrapping, repeat or
        /// event applies, and prevword is left unchanged.
        /// </summary>
        public void apply_Suggestion(String s, AKeySender ks)
        {
            Debug.WriteLine("word=" + word + "(" + word.Length + ")");

            for (int z = 0; z < word.Length; z++)
            {
                Debug.WriteLine("{BACKSPACE}");
                if (z == 0)
                {
                    ks.send("{BACKSPACE}", true);
                }
                else
                {
                    ks.sendagain("{BACKSPACE}", true);
                }
            }

            ks.sendagain(s + "{SPACE}", true);

            word = "";
        }

        #endregion REPLAY STRING
        /// <summary>
        /// Written by startRepeat before it starts the thread and read by loopRepeat on that
        /// thread.
        /// </summary>
        private String _senddata;
        private String _basevalue;
        private bool _translate;


    }
}
