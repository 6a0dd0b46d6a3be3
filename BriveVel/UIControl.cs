/*
 * Drives the on-screen keyboard window. It owns the list of key layouts, builds the selected
 * layout into a WrapPanel, and handles editing, resizing, switching, import, export, saving and
 * licence checks. The constructor restores the key size and layout index from preferences and
 * loads layouts from numbered XML files, falling back to five built-in layouts. It then starts a
 * background countdown and registers a licence callback with Key. The countdown field counterRetro
 * is shared between that thread and the UI handlers: most actions refill it through resetRetro,
 * and at zero the main window fades out and hides. InitializeKeys must run once before resetRetro
 * or any editing call, because it sets currentKeyboard and wrappanel, which those calls use.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using BriveVel.keyboard;
using System.Windows;
using BriveVel.win;
using BriveVel.Properties;
using System.ComponentModel;
using System.Security.Cryptography;

namespace BriveVel
{
    public class UIControl
    {

        /// <summary>
        /// Main window whose Topmost, IsEnabled, Opacity and visibility this class switches as
        /// child windows open and the countdown expires.
        /// </summary>
        private MainEasyKB mainWindow;
        /// <summary>
        /// Key builder for the visible layout. The first InitializeKeys call creates it and later
        /// calls reuse it, so it is null until then and resetRetro would fail before it exists.
        /// </summary>
        private MABuildKeyboard currentKeyboard;
        private UserPref userPref;
        /// <summary>
        /// Topmost value saved just before a child window disables the main window. Edit_Closed is
        /// the method here that writes it back.
        /// </summary>
        private bool lastTopmost;
        /// <summary>
        /// Position in keyboardList of the layout on screen, persisted under "indexKB". It can be
        /// out of range after loading, removing or importing; InitializeKeys resets it to 0 in that
        /// case.
        /// </summary>
        int indexKB = 0;
        /// <summary>
        /// Panel last passed to InitializeKeys. The parameterless navigation, editing and import
        /// methods reuse it.
        /// </summary>
        WrapPanel wrappanel = null;
        /// <summary>
        /// Common prefix of the saved layout files. The layout at index i is stored as this prefix
        /// plus i plus ".xml", for example configBriveVel0.xml and configBriveVel1.xml.
        /// </summary>
        private string FullPathXMLfiles;
        private String FullPathHWNDfile;
        private const string nameXMLfiles = "configBriveVel";
        private const string HWNDfile = "hwnd.dat";
        private WindowEdit windowEdit;
        /// <summary>
        /// Replaced by a new License object on every statusLicense, installLicense and
        /// setRegistration call. product_update uses whichever instance was set last.
        /// </summary>
        private License license;
        /// <summary>
        /// Seconds left before the main window fades out, decremented once per second by loopRetro.
        /// Writes go through lock(this). The starting value of 30 gives the first fade about 30
        /// seconds after start-up unless something refills it.
        /// </summary>
        private int counterRetro = 30;

        // Nb days allowed in demo mode 
        public const int NBDAYSALLOWED = 200;

        // Nb days before offering licence 
        public const int NBDAYSBEFOREREINST = 10;

        /// <summary>
        /// Sent with both the update check and the install or uninstall notifications through
        /// License.checkUpdate.
        /// </summary>
        public string currentVersion = "1.02";
        public string urlUpdate = "https://software-vendor.example/newVersionBriveVel.php?action=currentversion";
        public string downloadUri = "https://software-vendor.example/brivevel/pub/setup.exe";
        /// <summary>
        /// setRegistration appends "installed" or "uninstalled" to this string to form the action
        /// parameter.
        /// </summary>
        public string registrationUri = "http://software-vendor.example/newVersionBriveVel.php?action=";

        public const string URL_SITE = "http://software-vendor.example";
        public const string URL_PURCHASE = "http://software-vendor.example/nbrivevel.php?license";
        public const string URL_PURCHASE_C = "http://software-vendor.example/nbrivevel_c.php?license";
        public const string URL_CHECKLICENSE = "http://software-vendor.example/brivevel/chklicbrivevel.php?action=chklic";

        /// <summary>
        /// Static, so every UIControl instance shares the same layouts. Each entry is a
        /// KeyboardSerialized, which is the form that is saved, exported, imported and rendered.
        /// </summary>
        private static ArrayList keyboardList = new ArrayList();
        

        /// <summary>
        /// Leaves mainWindow, userPref and the file paths unset. Only members that touch none of
        /// them work on such an instance, for example setRegistration, installLicense, openHWND and
        /// the static message helpers.
        /// </summary>
        public UIControl()
        {
        }
        public UIControl(MainEasyKB mainWindow)
        {

            this.mainWindow = mainWindow;

            // A folder named BriveVel under the roaming application data folder. CreateDirectory
            // succeeds without error when the folder already exists. Any other failure is only
            // logged, and construction continues.
            string outPutDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\BriveVel";
            try
            {
                System.IO.Directory.CreateDirectory(outPutDirectory);
            }
            catch (Exception)
            {
                Debug.WriteLine("Can't create directory" + outPutDirectory);
            }

            
            // Only the prefix is built here; the index and ".xml" are added at each file access.
            FullPathXMLfiles = outPutDirectory + "\\" + nameXMLfiles;
            FullPathHWNDfile = outPutDirectory + "\\" + HWNDfile;

            // Preferences must exist before initSize and initKeyBoards, which read "size" and
            // "indexKB" from them.
            userPref = new UserPref("BriveVel");
            // The size is applied before any keys are built, so the first layout already appears
            // at the stored size.
            initSize();

            // The topmost preference defaults to true when it has never been saved.
            initKeyBoards();
            mainWindow.initTopmost(userPref.getValue("topmost", true));

            // start countdown retro
            startRetro();

            // check license
            Action msg = new Action(checkLicense);
            // statusLicense builds a fresh License and gives the current validity. Key keeps that
            // value together with the Action wrapping checkLicense, which re-evaluates the licence
            // and locks the window when it is not valid.
            Key.setCheckLicense(statusLicense(), msg);
           

        }


        /// <summary>
        /// Finds a top-level window by its exact title (no class name), restores it with OpenIcon,
        /// then calls ShowWindow with command 5. Returns false when OpenIcon reports failure, in
        /// which case ShowWindow is not called, and also when any exception is thrown. Otherwise it
        /// returns what ShowWindow gives back.
        /// </summary>
        public Boolean openHWND(String title)
        {
            try
            {
                IntPtr hwnd = ActiveWindow.FindWindow(null, title);
                Debug.WriteLine("FindWindow: " + hwnd);
                Boolean b = ActiveWindow.OpenIcon(hwnd);
                Debug.WriteLine("OpenIcon: " + b);
                if (!b)
                {
                    return false;
                }
                b = ActiveWindow.ShowWindow(hwnd, 5);
                Debug.WriteLine("ShowWindow: " + b);
                Debug.WriteLine("openHWND: " + b);
                return b;
            }
            catch(Exception e)
            {
                Debug.WriteLine("ERROR: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves the main window's Topmost, then drops it and disables the main window so that only
        /// the licence window accepts input.
        /// </summary>
        public void brivevel_license()
        {
            lastTopmost = mainWindow.Topmost;
            mainWindow.Topmost = false;
            mainWindow.IsEnabled = false;
            WindowLic window = new WindowLic(this);
            // Setting Topmost to true and then straight back to false raises the licence window
            // above the others once, without leaving it pinned above windows opened later.
            window.Topmost = true;
            window.Topmost = false;
            window.Show();
        }
        /// <summary>
        /// callback by Key.cs each x second 
        /// </summary>
        private void checkLicense()
        {
            // The status goes to Key first so key handling sees the new state. The test then calls
            // statusLicense again, which creates a second License object.
            Key.statuslicense = statusLicense();
            if (!statusLicense())
            {
                // An invalid licence fades and hides the keyboard, disables it and opens the
                // licence window. Topmost is cleared on the next line before brivevel_license
                // saves it, so on this path lastTopmost records false.
                doRetro();
                mainWindow.Topmost = false;
                mainWindow.IsEnabled = false;
                this.brivevel_license();
                
            }
        }

        /// <summary>
        /// Call by main()
        /// </summary>
        public void installLicense()
        {
            // initialisation
            license = new License("BriveVel");
            // Both limits are set before status() is read, in the same order as statusLicense, so
            // the two methods evaluate the licence under the same settings.
            license.setNbDaysDemo(UIControl.NBDAYSALLOWED);
            license.setNbDaysBeforeReinstall(UIControl.NBDAYSBEFOREREINST);
            // Compared only with literal codes; their meaning is defined by License. Status 5
            // prepares a licence at once. Status 2 prepares one only when the remaining day count
            // has fallen far enough below zero.
            int status = license.status();
            // ..................................
            // FIRST INSTALL DEMO
            // ..................................
            if (status == 5)
            {
                Debug.WriteLine("First DEMO license");
                license.prepare(true);
            }

            // ..................................
            // initInstall was available 10 days before nbdaysalloweded
            // ..................................
            if (status == 2)
            {
                int remainDays = license.getnbDaysAllowed();
                Debug.WriteLine("nbdayAllowed => " + remainDays);
                // With getnbDaysAllowed returning -11, the sum is -11 + 10 = -1, below zero, so
                // prepare(true) runs again. With -10 the sum is 0, and nothing is prepared.
                if (remainDays + UIControl.NBDAYSBEFOREREINST < 0)
                {
                    Debug.WriteLine("Allow again DEMO license");
                    license.prepare(true);
                }
            }
        }

        /// <summary>
        /// Builds a fresh License on every call and stores it in the license field. It returns true
        /// only for status 4 or 1. Every other code, including the 5 and 2 handled in
        /// installLicense, counts as not valid.
        /// </summary>
        private Boolean statusLicense()
        {
            // ..................................
            // check if activate
            // ..................................
            license = new License("BriveVel");
            license.setNbDaysDemo(UIControl.NBDAYSALLOWED);
            license.setNbDaysBeforeReinstall(UIControl.NBDAYSBEFOREREINST);

            int status = license.status();

            if ( (status == 4) || (status == 1) )
            {
                return true;
            } 

            return false;
        }

        /// <summary>
        /// A Key instance is created only to call setSize with the stored value. A missing "size"
        /// leaves Key's size unchanged. A stored value that is not numeric makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        private void initSize()
        {
            Key k = new Key();
            String strsize = userPref.getValue("size");
            if (strsize != null)
            {
                k.setSize(Convert.ToInt32(strsize));
            }
        }

        /// <summary>
        /// Clears the shared list and resets the index, then adds the five presets in a fixed
        /// order: AZERTY, QWERTY, Cyrillic, Arabic and maths, at positions 0 to 4. The panel is not
        /// rebuilt here; callers do that with InitializeKeys.
        /// </summary>
        private void defaultKeyboards()
        {
            keyboardList.RemoveRange(0, keyboardList.Count);
            indexKB = 0;
            keyboardList.Add(kbAzerty());
            keyboardList.Add(kbQwerty());
            keyboardList.Add(kbCyrillique());
            keyboardList.Add(kbArabe());
            keyboardList.Add(kbMath());
        }
        /// <summary>
        /// 
        /// </summary>
        private void initKeyBoards()
        {
            // ReadXML appends to the list. When it returns false, defaultKeyboards clears anything
            // already loaded before adding the presets, so a partial load never mixes with them.
            if (!ReadXML()) {
                Debug.WriteLine("Bad loading error about loading files, change to defautKeyboards()");
                defaultKeyboards();
            }

            String strindexstart = userPref.getValue("indexKB");
            if (strindexstart != null)
            {
                // Not range-checked here. A stored index at or past the end of the list is reset
                // to 0 by InitializeKeys.
                indexKB = Convert.ToInt32(strindexstart);
            }    
        }



        private KeyboardSerialized kbMath()
        {

            KeyboardSerialized keyboard = new KeyboardSerialized();
            // With retro set to 60, the window fades after about 60 seconds without activity once
            // this layout is shown, because InitializeKeys passes the value to setRetro.
            keyboard.nbKeyByRows = 21; // => 15 KEYS by ROW + 6 transversales
            keyboard.retro = 60;
            // The array is flat and the blank lines only group it for reading; how keys break into
            // rows is left to nbKeyByRows and the builder. A KeyDefinition takes a label array, a
            // label array with a separate sent-text array, or a Key type constant for a special or
            // spacer key.
            KeyDefinition[] kbRows = { 
                new KeyDefinition(new string[] { "°", "" }, new string[] { "°", "" }), 
                new KeyDefinition(new string[] { "¹", "" }, new string[] { "¹", "" }), 
                new KeyDefinition(new string[] { "²", "" }, new string[] { "²", "" }), 
                new KeyDefinition(new string[] { "³", "" }, new string[] { "³", "" }),
                new KeyDefinition(new string[] { "~", "" }, new string[] { "{~}", "" }),

                new KeyDefinition(new string[] { "1", "" }),
                new KeyDefinition(new string[] { "2", "" }),
                new KeyDefinition(new string[] { "3", "" }),
                new KeyDefinition(new string[] { "4", "" }),
                new KeyDefinition(new string[] { "5", "" }),

                new KeyDefinition(new string[] { "6", "" }),
                new KeyDefinition(new string[] { "7", "" }),
                new KeyDefinition(new string[] { "8", "" }),
                new KeyDefinition(new string[] { "9", "" }),
                new KeyDefinition(new string[] { "0", "" }),

                new KeyDefinition(new string[] { "-", "" }),
                new KeyDefinition(new string[] { "+", "" }, new string[] { "{+}", "" }),
                new KeyDefinition(new string[] { "*", "" }),
                new KeyDefinition(new string[] { "/", "" }),
                new KeyDefinition(new string[] { "%", "" }),

                // 8 transversals keys
                new KeyDefinition(Key.KEYTYPE_BACKSPACE),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),
                new KeyDefinition(Key.KEYTYPE_TABS),
                new KeyDefinition(new string[] { "∑", "" }),
                new KeyDefinition(new string[] { "√", "" }),
                new KeyDefinition(new string[] { "∛", "" }, new string[] { "{∛}", "" }),
                new KeyDefinition(new string[] { "∜", "" }, new string[] { "{∜}", "" }),
                new KeyDefinition(new string[] { "^", "" }, new string[] { "{^}", "" }),
                new KeyDefinition(new string[] { "∓", "" }),
                new KeyDefinition(new string[] { "∞", "" }),

                new KeyDefinition(new string[] { "∅", "" }),
                new KeyDefinition(new string[] { "∧", "" }),
                new KeyDefinition(new string[] { "∨", "" }),
                new KeyDefinition(new string[] { "∩", "" }),
                new KeyDefinition(new string[] { "∪", "" }),
                new KeyDefinition(new string[] { "∫", "" }),
                new KeyDefinition(new string[] { "∀", "" }),
                new KeyDefinition(new string[] { "∿", "" }),
                new KeyDefinition(new string[] { "∘", "" }),
                new KeyDefinition(new string[] { "≀", "" }),

                new KeyDefinition(new string[] { "(", "" }),
                new KeyDefinition(new string[] { ")", "" }),
                new KeyDefinition(new string[] { "[", "" }),
                new KeyDefinition(new string[] { "]", "" }),
                new KeyDefinition(new string[] { "≼", "" }),
                new KeyDefinition(new string[] { "≽", "" }),
                new KeyDefinition(new string[] { "≻", "" }),
                new KeyDefinition(new string[] { "≺", "" }),
                new KeyDefinition(new string[] { "≫", "" }),
                new KeyDefinition(new string[] { "≪", "" }),

                new KeyDefinition(new string[] { "≃", "" }),
                new KeyDefinition(new string[] { "≄", "" }),
                new KeyDefinition(new string[] { "⇔", "" }),
                new KeyDefinition(new string[] { "→", "" }),
                new KeyDefinition(new string[] { "ℝ", "" }),
                new KeyDefinition(new string[] { "ℕ", "" }),
                new KeyDefinition(new string[] { "ⅅ", "" }, new string[] { "D", "" }),
                new KeyDefinition(new string[] { "ℤ", "" }),
                new KeyDefinition(new string[] { "ℚ", "" }),
                new KeyDefinition(new string[] { "ℂ", "" }),

                new KeyDefinition(new string[] { "¼", "" }),
                new KeyDefinition(new string[] { "½", "" }),
                new KeyDefinition(new string[] { "¾", "" }),
                new KeyDefinition(new string[] { ".", "" }),
                new KeyDefinition(new string[] { "=", "" }),
                new KeyDefinition(new string[] { ",", "" }),
                new KeyDefinition(new string[] { ":", "" }),

                new KeyDefinition(new string[] { "α", "" }),
                new KeyDefinition(new string[] { "β", "" }),
                new KeyDefinition(new string[] { "χ", "" }),
                new KeyDefinition(new string[] { "ψ", "" }),
                new KeyDefinition(new string[] { "Ω", "" }),
                new KeyDefinition(new string[] { "ω", "" }),
                new KeyDefinition(new string[] { "f", "" }),
                new KeyDefinition(new string[] { "g", "" }),
                new KeyDefinition(new string[] { "h", "" }),
                new KeyDefinition(new string[] { "x", "" }),

                new KeyDefinition(new string[] { "y", "" }),
                new KeyDefinition(new string[] { "z", "" }),
                new KeyDefinition(new string[] { "n", "" }),
                new KeyDefinition(new string[] { "i", "" }),
                new KeyDefinition(new string[] { "u", "" }),
                new KeyDefinition(new string[] { "§", "" }),
                new KeyDefinition(new string[] { "?", "" }, new string[] {  "{?}" }), 

                // 6 transversals keys
                new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(new string[] { "↑", "" }),
                new KeyDefinition(new string[] { "↓", "" }),
                new KeyDefinition(new string[] { ".                         ." }, new string[] {  "{SPACE}" }),
                new KeyDefinition(new string[] { "→", "" }),
                new KeyDefinition(new string[] { "←", "" }),
                new KeyDefinition(Key.KEYTYPE_ENTER),


            };
            // The same conversion ends every preset factory: each KeyDefinition is turned into the
            // KeyDefinitionSerialized form stored in rows2, which InitializeKeys reads and
            // save_all writes.
            keyboard.rows2 = new KeyDefinitionSerialized[kbRows.Length];

            for (int i = 0; i < kbRows.Length; i++)
            {
                keyboard.rows2[i] = kbRows[i].toSerialized();
            }//end for
            return keyboard;
        }



        /// <summary>
        /// Same frame as kbQwerty, with the same number and symbol row and the same special keys.
        /// Cyrillic letters take the letter positions, lowercase label first and capital second.
        /// </summary>
        private KeyboardSerialized kbCyrillique()
        {
            KeyboardSerialized keyboard = new KeyboardSerialized();

            // Same row width as kbQwerty, so switching between the two layouts keeps the window
            // shape.
            keyboard.nbKeyByRows = 14; // => 13 KEYS by ROW + 1 transversales
            keyboard.retro = 60;
            KeyDefinition[] kbRows = { 

                // line 1
                new KeyDefinition(new string[] { "`", "~" }, new string[] { "`", "{~}" }), 
                new KeyDefinition(new string[] { "1", "!" }, new string[] { "1", "{!}" }),
                new KeyDefinition(new string[] { "2", "@" }),
                new KeyDefinition(new string[] { "3", "#" }, new string[] { "3", "{#}" }),
                new KeyDefinition(new string[] { "4", "$" }),
                new KeyDefinition(new string[] { "5", "%" }),
                new KeyDefinition(new string[] { "6", "^" }, new string[] { "6", "{^}" }),
                new KeyDefinition(new string[] { "7", "&" }),
                new KeyDefinition(new string[] { "8", "*" }),
                new KeyDefinition(new string[] { "9", "(" }),
                new KeyDefinition(new string[] { "0", ")" }),
                new KeyDefinition(new string[] { "-", "_" }),
                new KeyDefinition(new string[] { "=", "+" }, new string[] { "=", "{+}" }),
                new KeyDefinition(Key.KEYTYPE_BACKSPACE),

                // line 2 
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),
                new KeyDefinition(Key.KEYTYPE_TABS),
                new KeyDefinition(new string[] { "ю", "Ю" }),
                new KeyDefinition(new string[] { "щ", "Щ" }),
                new KeyDefinition(new string[] { "е", "Е" }),
                new KeyDefinition(new string[] { "р", "Р" }),
                new KeyDefinition(new string[] { "т", "Т" }),
                new KeyDefinition(new string[] { "ы", "Ы" }),
                new KeyDefinition(new string[] { "у", "У" }),
                new KeyDefinition(new string[] { "и", "И" }),
                new KeyDefinition(new string[] { "о", "О" }),
                new KeyDefinition(new string[] { "п", "П" }),
                new KeyDefinition(new string[] { "[", "{" }, new string[] { "[", "{{}" }),
                new KeyDefinition(new string[] { "]", "}" }, new string[] { "]", "{}}" }),

                // line 3
                new KeyDefinition(Key.KEYTYPE_CAPSLOCK),
                new KeyDefinition(new string[] { "а", "А" }),
                new KeyDefinition(new string[] { "с", "С" }),
                new KeyDefinition(new string[] { "д", "Д" }),
                new KeyDefinition(new string[] { "ф", "Ф" }),
                new KeyDefinition(new string[] { "г", "Г" }),
                new KeyDefinition(new string[] { "х", "Х" }),
                new KeyDefinition(new string[] { "й", "Й" }),
                new KeyDefinition(new string[] { "к", "К" }),
                new KeyDefinition(new string[] { "л", "Л" }),
                new KeyDefinition(new string[] { ";", ":" }),
                new KeyDefinition(new string[] { "'", "\"" }),
                new KeyDefinition(new string[] { "\\", "|" }),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),

                // line 4
                new KeyDefinition(Key.KEYTYPE_SHIFT),
                new KeyDefinition(new string[] { "<", ">" }),

                new KeyDefinition(new string[] { "з", "З" }),
                new KeyDefinition(new string[] { "x", "X" }),
                new KeyDefinition(new string[] { "ц", "Ц" }),
                new KeyDefinition(new string[] { "в", "В" }),
                new KeyDefinition(new string[] { "б", "Б" }),
                new KeyDefinition(new string[] { "н", "Н" }),
                new KeyDefinition(new string[] { "м", "М" }),

                new KeyDefinition(new string[] { ",", "<" }),
                new KeyDefinition(new string[] { ".", ">" }),
                new KeyDefinition(new string[] { "/", "?" }, new string[] { "{/}", "{?}" }),
                new KeyDefinition(Key.KEYTYPE_EMPTY),

                // line 5
                new KeyDefinition(new string[] { ".                         ." }, new string[] {  "{SPACE}" }),
                new KeyDefinition(Key.KEYTYPE_ENTER) // no position => to the end
            };
            keyboard.rows2 = new KeyDefinitionSerialized[kbRows.Length];

            for (int i = 0; i < kbRows.Length; i++)
            {
                keyboard.rows2[i] = kbRows[i].toSerialized();
            }//end for
            return keyboard;
        }


        /// <summary>
        /// Each character key lists its unshifted label first and its shifted label second. A
        /// second array is given where the text to send differs from the label, as with the braced
        /// forms such as "{+}" and "{~}". Space is sent as "{SPACE}", and Enter comes last.
        /// </summary>
        private KeyboardSerialized kbQwerty()
        {
            KeyboardSerialized keyboard = new KeyboardSerialized();

            keyboard.nbKeyByRows = 14; // => 13 KEYS by ROW + 1 transversales
            // Same 60-second delay as the other presets.
            keyboard.retro = 60;
            KeyDefinition[] kbRows = { 
            
                // line 1
                new KeyDefinition(new string[]{"`","~"}, new string[] {"`","{~}"}),
                new KeyDefinition(new string[]{"1","!"}, new string[] {"1","{!}"}),
                new KeyDefinition(new string[]{"2","@"}),
                new KeyDefinition(new string[]{"3","#"}, new string[] {"3","{#}"}),
                new KeyDefinition(new string[]{"4","$"}),
                new KeyDefinition(new string[]{"5","%"}),
                new KeyDefinition(new string[]{"6","^"}, new string[] {"6","{^}"}),
                new KeyDefinition(new string[]{"7","&"}),
                new KeyDefinition(new string[]{"8","*"}),
                new KeyDefinition(new string[]{"9","("}),
                new KeyDefinition(new string[]{"0",")"}),
                new KeyDefinition(new string[]{"-","_"}),
                new KeyDefinition(new string[]{"=","+"}, new string[] {"=","{+}"}),
                new KeyDefinition(Key.KEYTYPE_BACKSPACE),

                // line 2 
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),
                new KeyDefinition(Key.KEYTYPE_TABS),
                new KeyDefinition(new string[]{"q","Q"}),
                new KeyDefinition(new string[]{"w","W"}),
                new KeyDefinition(new string[]{"e","E"}),
                new KeyDefinition(new string[]{"r","R"}),
                new KeyDefinition(new string[]{"t","T"}),
                new KeyDefinition(new string[]{"y","Y"}),
                new KeyDefinition(new string[]{"u","U"}),
                new KeyDefinition(new string[]{"i","I"}),
                new KeyDefinition(new string[]{"o","O"}),
                new KeyDefinition(new string[]{"p","P"}),
                new KeyDefinition(new string[]{"[","{"}, new string[] {"[","{{}"}),
                new KeyDefinition(new string[]{"]","}"},  new string[] {"]","{}}"}),

                // line 3
                new KeyDefinition(Key.KEYTYPE_CAPSLOCK),
                new KeyDefinition(new string[]{"a","A"}),
                new KeyDefinition(new string[]{"s","S"}),
                new KeyDefinition(new string[]{"d","D"}),
                new KeyDefinition(new string[]{"f","F"}),
                new KeyDefinition(new string[]{"g","G"}),
                new KeyDefinition(new string[]{"h","H"}),
                new KeyDefinition(new string[]{"j","J"}),
                new KeyDefinition(new string[]{"k","K"}),
                new KeyDefinition(new string[]{"l","L"}),
                new KeyDefinition(new string[]{";",":"}),
                new KeyDefinition(new string[]{"'","\""}),
                new KeyDefinition(new string[]{"\\","|"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),

                // line 4
                new KeyDefinition(Key.KEYTYPE_SHIFT),
                new KeyDefinition(new string[]{"<",">"}),

                new KeyDefinition(new string[]{"z","Z"}),
                new KeyDefinition(new string[]{"x","X"}),
                new KeyDefinition(new string[]{"c","C"}),
                new KeyDefinition(new string[]{"v","V"}),
                new KeyDefinition(new string[]{"b","B"}),
                new KeyDefinition(new string[]{"n","N"}),
                new KeyDefinition(new string[]{"m","M"}),

                new KeyDefinition(new string[]{",","<"}),
                new KeyDefinition(new string[]{".",">"}),
                new KeyDefinition(new string[]{"/","?"}, new string[] {"{/}","{?}"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY),

                // line 5
                new KeyDefinition(new string[] {".                         ."}, new string[] { "{SPACE}" }),
                new KeyDefinition(Key.KEYTYPE_ENTER) // no position => to the end


            };
            keyboard.rows2 = new KeyDefinitionSerialized[kbRows.Length];

            for (int i = 0; i < kbRows.Length; i++)
            {
                keyboard.rows2[i] = kbRows[i].toSerialized();
            }//end for
            return keyboard;
        }

        /// <summary>
        /// Adds a top row of Escape, F1 to F12 and two more function keys, and places the arrow
        /// keys at the left of the lower rows. Quarter- and half-width EMPTY keys pad those rows so
        /// the letter columns line up at 16 slots per row.
        /// </summary>
        private KeyboardSerialized kbAzerty()
        {

            KeyboardSerialized keyboard = new KeyboardSerialized();
            // The wider row count makes room for the arrow keys and spacers added at the left of
            // each row.
            keyboard.nbKeyByRows = 16; // => 12 KEYS by ROW + 4 transversales
            keyboard.retro = 60;
            KeyDefinition[] kbRows = { 
            
                // line 1
                new KeyDefinition(Key.KEYTYPE_ESCAPE),
                new KeyDefinition(Key.KEYTYPE_F1),
                new KeyDefinition(Key.KEYTYPE_F2),
                new KeyDefinition(Key.KEYTYPE_F3),
                new KeyDefinition(Key.KEYTYPE_F4),
                new KeyDefinition(Key.KEYTYPE_F5),
                new KeyDefinition(Key.KEYTYPE_F6),
                new KeyDefinition(Key.KEYTYPE_F7),
                new KeyDefinition(Key.KEYTYPE_F8),
                new KeyDefinition(Key.KEYTYPE_F9),
                new KeyDefinition(Key.KEYTYPE_F10),
                new KeyDefinition(Key.KEYTYPE_F11),
                new KeyDefinition(Key.KEYTYPE_F12),
                new KeyDefinition(Key.KEYTYPE_IMPR),
                new KeyDefinition(Key.KEYTYPE_PAUSE),

                // line 2 
                new KeyDefinition(new string[]{"²","#"}, new string[] {"²","{#}"}),
                new KeyDefinition(new string[]{"&","1"}), 
                new KeyDefinition(new string[]{"é","2"}),
                new KeyDefinition(new string[]{"\"","3"}),
                new KeyDefinition(new string[]{"'","4"}),
                new KeyDefinition(new string[]{"(","5"}),
                new KeyDefinition(new string[]{"-","6"}),
                new KeyDefinition(new string[]{"è","7"}),
                new KeyDefinition(new string[]{"_","8"}),
                new KeyDefinition(new string[]{"ç","9"}),
                new KeyDefinition(new string[]{"à","0"}),
                new KeyDefinition(new string[]{")","°"}),   
                new KeyDefinition(new string[]{"=","+"}, new string[] {"=", "{+}"}),
                new KeyDefinition(Key.KEYTYPE_BACKSPACE), 

                // line 3 
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),             
                new KeyDefinition(Key.KEYTYPE_UP),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),                  
                new KeyDefinition(Key.KEYTYPE_TABS),
                new KeyDefinition(new string[]{"a","A"}),
                new KeyDefinition(new string[]{"z","Z"}),
                new KeyDefinition(new string[]{"e","E"}),
                new KeyDefinition(new string[]{"r","R"}),
                new KeyDefinition(new string[]{"t","T"}),
                new KeyDefinition(new string[]{"y","Y"}),
                new KeyDefinition(new string[]{"u","U"}),
                new KeyDefinition(new string[]{"i","I"}),
                new KeyDefinition(new string[]{"o","O"}),
                new KeyDefinition(new string[] { "p", "P" }),
                new KeyDefinition(new string[]{"^","¨"}, new string[] {"{^}","{¨}"}),
                new KeyDefinition(new string[]{"$","£"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),

                // line 4 
                new KeyDefinition(Key.KEYTYPE_LEFT),
                new KeyDefinition(Key.KEYTYPE_RIGHT),

                new KeyDefinition(Key.KEYTYPE_CAPSLOCK),
                
                new KeyDefinition(new string[]{"q","Q"}),
                new KeyDefinition(new string[]{"s","S"}),
                new KeyDefinition(new string[]{"d","D"}),
                new KeyDefinition(new string[]{"f","F"}),
                new KeyDefinition(new string[]{"g","G"}),
                new KeyDefinition(new string[]{"h","H"}),
                new KeyDefinition(new string[]{"j","J"}),
                new KeyDefinition(new string[]{"k","K"}),
                new KeyDefinition(new string[]{"l","L"}),
                new KeyDefinition(new string[]{"m","M"}),
                new KeyDefinition(new string[]{"ù","%"}),
                new KeyDefinition(new string[]{"*","µ"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER), 


                // line 5 
                new KeyDefinition(Key.KEYTYPE_DOWN),              
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_SHIFT),
         
                new KeyDefinition(new string[]{"w","W"}),
                new KeyDefinition(new string[]{"x","X"}),
                new KeyDefinition(new string[]{"c","C"}),
                new KeyDefinition(new string[]{"v","V"}),
                new KeyDefinition(new string[]{"b","B"}),
                new KeyDefinition(new string[]{"n","N"}),
                new KeyDefinition(new string[]{",","?"}),
                new KeyDefinition(new string[]{";","."}),
                new KeyDefinition(new string[]{":","/"}),
                new KeyDefinition(new string[]{"!","§"}, new string[] {"{!}","{§}"}), 
                new KeyDefinition(new string[]{">","<"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER), 


                // line 6 => solution trouver pour rendre le texte dans les touches EMPTY car les espaces derrieres se mette en conflit (décalage à corriger)
            
                new KeyDefinition(Key.KEYTYPE_INSERT),              
                new KeyDefinition(Key.KEYTYPE_SUPPR),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_ALT),
                new KeyDefinition(Key.KEYTYPE_ALT_CTRL),
                new KeyDefinition(new string[] {".                        ."}, new string[] { "{SPACE}" }),
                new KeyDefinition(Key.KEYTYPE_CTRL),
                new KeyDefinition(Key.KEYTYPE_WINDOW), 
                new KeyDefinition(Key.KEYTYPE_ENTER) // no position => to the end

            
            };
            // Same conversion into rows2 as in kbMath.
            keyboard.rows2 = new KeyDefinitionSerialized[kbRows.Length];

            for (int i = 0; i < kbRows.Length; i++)
            {
                keyboard.rows2[i] = kbRows[i].toSerialized();
            }//end for
            return keyboard;
        }


        /// <summary>
        /// Reuses the AZERTY frame: function row, arrow keys, spacers and the bottom row of
        /// modifiers. Arabic letters mostly carry a single label. After Enter come a row of Arabic
        /// diacritic marks, ten EMPTY spacer keys and a final group of punctuation and letter
        /// forms.
        /// </summary>
        private KeyboardSerialized kbArabe()
        {

            KeyboardSerialized keyboard = new KeyboardSerialized();
            keyboard.nbKeyByRows = 16; // => 12 KEYS by ROW + 4 transversales
            keyboard.retro = 60;

            KeyDefinition[] kbRows = { 
            
                // line 1
                new KeyDefinition(Key.KEYTYPE_ESCAPE),
                new KeyDefinition(Key.KEYTYPE_F1),
                new KeyDefinition(Key.KEYTYPE_F2),
                new KeyDefinition(Key.KEYTYPE_F3),
                new KeyDefinition(Key.KEYTYPE_F4),
                new KeyDefinition(Key.KEYTYPE_F5),
                new KeyDefinition(Key.KEYTYPE_F6),
                new KeyDefinition(Key.KEYTYPE_F7),
                new KeyDefinition(Key.KEYTYPE_F8),
                new KeyDefinition(Key.KEYTYPE_F9),
                new KeyDefinition(Key.KEYTYPE_F10),
                new KeyDefinition(Key.KEYTYPE_F11),
                new KeyDefinition(Key.KEYTYPE_F12),
                new KeyDefinition(Key.KEYTYPE_IMPR),
                new KeyDefinition(Key.KEYTYPE_PAUSE),

                // line 2 
                new KeyDefinition(new string[]{"ذ","²"}, new string[] {"ذ","²"}),
                new KeyDefinition(new string[]{"١","1"}), 
                new KeyDefinition(new string[]{"٢","2"}),
                new KeyDefinition(new string[]{"٣","3"}),
                new KeyDefinition(new string[]{"٤","4"}),
                new KeyDefinition(new string[]{"٥","5"}),
                new KeyDefinition(new string[]{"٦","6"}),
                new KeyDefinition(new string[]{"٧","7"}),
                new KeyDefinition(new string[]{"٨","8"}),
                new KeyDefinition(new string[]{"٩","9"}),
                new KeyDefinition(new string[]{"٠","0"}),
                new KeyDefinition(new string[]{"~", "°"}),   
                new KeyDefinition(new string[]{"!","+"}, new string[] {"{!}","{+}"}),
                new KeyDefinition(Key.KEYTYPE_BACKSPACE), 

                // line 3 
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),             
                new KeyDefinition(Key.KEYTYPE_UP),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),                 
                new KeyDefinition(Key.KEYTYPE_TABS),
                new KeyDefinition(new string[]{"ض"}),
                new KeyDefinition(new string[]{"ص"}),
                new KeyDefinition(new string[]{"ث"}),
                new KeyDefinition(new string[]{"ق"}),
                new KeyDefinition(new string[]{"ف"}),
                new KeyDefinition(new string[]{"غ"}),
                new KeyDefinition(new string[]{"ع"}),
                new KeyDefinition(new string[]{"ه"}),
                new KeyDefinition(new string[]{"خ"}),
                new KeyDefinition(new string[]{"ح"}),
                new KeyDefinition(new string[]{"ج"},new string[]{"ج"}),
                new KeyDefinition(new string[]{"د"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER),

                // line 4 
                new KeyDefinition(Key.KEYTYPE_LEFT),
                new KeyDefinition(Key.KEYTYPE_RIGHT),

                new KeyDefinition(Key.KEYTYPE_CAPSLOCK),
                
                new KeyDefinition(new string[]{"ش"}),
                new KeyDefinition(new string[]{"س"}),
                new KeyDefinition(new string[]{"ي"}),
                new KeyDefinition(new string[]{"ب"}),
                new KeyDefinition(new string[]{"ل"}),
                new KeyDefinition(new string[]{"ا","آ"}),
                new KeyDefinition(new string[]{"ت"}),
                new KeyDefinition(new string[]{"ن"}),
                new KeyDefinition(new string[]{"م"}),
                new KeyDefinition(new string[]{"ك"}),
                new KeyDefinition(new string[]{"ط"}),
                new KeyDefinition(new string[]{"*"}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER), 


                // line 5 
                new KeyDefinition(Key.KEYTYPE_DOWN),              
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_SHIFT),
         
                new KeyDefinition(new string[]{"ئ"}),
                new KeyDefinition(new string[]{"ء"}),
                new KeyDefinition(new string[]{"ؤ"}),
                new KeyDefinition(new string[]{"ر"}),
                new KeyDefinition(new string[]{"لا","لآ"}),
                new KeyDefinition(new string[]{"ى","لأ" }),
                new KeyDefinition(new string[]{"ة"}),
                new KeyDefinition(new string[]{"و"}),
                new KeyDefinition(new string[]{"ز"}),
                new KeyDefinition(new string[]{"ظ","؟"}, new string[] {"ظ","؟"}), 
                new KeyDefinition(new string[]{",","."}),
                new KeyDefinition(Key.KEYTYPE_EMPTY_QUARTER), 


                // line 6 => solution trouver pour rendre le texte dans les touches EMPTY car les espaces derrieres se mette en conflit (décalage à corriger)
            
                new KeyDefinition(Key.KEYTYPE_INSERT),              
                new KeyDefinition(Key.KEYTYPE_SUPPR),
                new KeyDefinition(Key.KEYTYPE_EMPTY_HALF),
                new KeyDefinition(Key.KEYTYPE_ALT),
                new KeyDefinition(Key.KEYTYPE_ALT_CTRL),
                new KeyDefinition(new string[] {".                        ."}, new string[] { "{SPACE}" }),
                new KeyDefinition(Key.KEYTYPE_CTRL),
                new KeyDefinition(Key.KEYTYPE_WINDOW), 
                new KeyDefinition(Key.KEYTYPE_ENTER), // no position => to the end

                new KeyDefinition(new string[]{"ْ"}),
                new KeyDefinition(new string[]{"ّ"}),
                new KeyDefinition(new string[]{"ِ"}),
                new KeyDefinition(new string[]{"ٍ"}),
                new KeyDefinition(new string[]{"ٌ"}),
                new KeyDefinition(new string[]{"ُ"}),
                new KeyDefinition(new string[]{"َ"}),
                new KeyDefinition(new string[]{"ً"}),

                new KeyDefinition(Key.KEYTYPE_EMPTY),new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY),new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY),new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY),new KeyDefinition(Key.KEYTYPE_EMPTY),
                new KeyDefinition(Key.KEYTYPE_EMPTY),new KeyDefinition(Key.KEYTYPE_EMPTY),

                new KeyDefinition(new string[]{"لآ"}),
                new KeyDefinition(new string[]{"آ"}),
                new KeyDefinition(new string[]{","}),
                new KeyDefinition(new string[]{"."}),
                new KeyDefinition(new string[]{"؟"}),
                new KeyDefinition(new string[]{"لأ"}),
                new KeyDefinition(new string[]{"أ"}),
                new KeyDefinition(new string[]{"-"}),
                new KeyDefinition(new string[]{"،"}),
                new KeyDefinition(new string[]{"إ"}),
                new KeyDefinition(new string[]{";"}),


            };
            keyboard.rows2 = new KeyDefinitionSerialized[kbRows.Length];

            for (int i = 0; i < kbRows.Length; i++)
            {
                keyboard.rows2[i] = kbRows[i].toSerialized();
            }

            //end for
            return keyboard;
        }


        /// <summary>
        /// Refills the countdown first, which also shows the main window at full opacity. It then
        /// saves Topmost, disables the main window and opens WindowEdit on the live builder.
        /// ApplyNewKeys and Edit_Closed are the routes back that enable the main window again.
        /// </summary>
        public void edit_Keyboard()
        {
            windowEdit = null;
            resetRetro();
           
            lastTopmost = mainWindow.Topmost;
            mainWindow.IsEnabled = false;
            mainWindow.Topmost = false;

            
            windowEdit = new WindowEdit(this, currentKeyboard);
            windowEdit.Show();
        }



        public void setNullAction()
        {
            // Only builds a ListWindows and calls getCurrent then listHWND on it. Nothing from it
            // is kept in this class.
            ListWindows listWindows = new ListWindows();
            listWindows.getCurrent();
            Debug.WriteLine("setNullAction()");
            listWindows.listHWND();
        }



        /// <summary>
        /// Stores the edited layout in place of the one at indexKB, rebuilds the panel from it and
        /// fades the window back in. It ends with Edit_Closed, so applying and plain closing finish
        /// in the same state.
        /// </summary>
        public void ApplyNewKeys(KeyboardSerialized keyboard)
        {
            resetRetro();
            keyboardList[indexKB] = keyboard;
            InitializeKeys(wrappanel, indexKB);
            undoRetro();
            Edit_Closed();
        }
        /// <summary>
        /// Re-enables the main window and restores the Topmost value that edit_Keyboard or
        /// brivevel_license saved. It also drops the edit window reference, so showHideMain stops
        /// raising it.
        /// </summary>
        public void Edit_Closed()
        {
            mainWindow.IsEnabled = true;
            mainWindow.Topmost = lastTopmost;
            windowEdit = null;
        }
        /// <summary>
        /// For i running from 0 to nbstep - 1, the opacity is (nbstep - i - 1) / nbstep; with
        /// nbstep 4 that gives 0.75, 0.5, 0.25 and 0. On the last step the opacity is set back to 1
        /// before hiding, so the next plain Show appears fully opaque.
        /// </summary>
        private void opacityEffectOff(int nbstep, int i)
        { // called every 20 ms
            mainWindow.Opacity = ((double)(nbstep - i - 1) / nbstep);
            if (i == (nbstep - 1))
            {
                Debug.WriteLine("opacityEffectOff (1) = " + i);
                mainWindow.Opacity = 1;
                mainWindow.Hide();
                Debug.WriteLine("isHide= " + mainWindow.Visibility);
            }
        }
        /// <summary>
        /// Step 0 sets the opacity to 0 before showing, so the window never flashes at full
        /// opacity. After that the opacity is (i + 1) / nbstep; with nbstep 4 that gives 0.25, 0.5,
        /// 0.75 and 1.0.
        /// </summary>
        private void opacityEffectOn(int nbstep, int i)
        { // called every 20 ms
            if (i == 0)
            {
                Debug.WriteLine("opacityEffectOn (1) = " + i);
                mainWindow.Opacity = 0;
                mainWindow.Show();
                Debug.WriteLine("isHide= " + mainWindow.Visibility);
            }
            mainWindow.Opacity = ((double)(i + 1) / nbstep);
        }


        /// <summary>
        /// Starts the fade-out through MyEffect, passing 20 and opacityEffectOff as the per-step
        /// callback, and returns without waiting. The window ends hidden. It is called from the
        /// countdown thread, from checkLicense and from showHideMain.
        /// </summary>
        public void doRetro()
        {
            // do retro
            MyEffect myeffect = new MyEffect();
            Action<int, int> delegateCallback = this.opacityEffectOff;
            myeffect.MyEffectAsync(20, mainWindow, delegateCallback); // function named effect
        }



        /// <summary>
        /// The fade-in counterpart of doRetro. Methods that swap or edit layouts call it after the
        /// panel has been rebuilt.
        /// </summary>
        public void undoRetro()
        {
            Debug.WriteLine("undoRetro()");
            // undo retro
            MyEffect myeffect = new MyEffect();
            Action<int, int> delegateCallback = this.opacityEffectOn;
            myeffect.MyEffectAsync(20, mainWindow, delegateCallback); // function named effect
        }

        /// <summary>
        /// Refills the countdown from the current layout's delay and shows the window at once at
        /// full opacity. With a retro of 60, the window stays up at least another 60 seconds.
        /// currentKeyboard must already exist.
        /// </summary>
        public void resetRetro()
        { // restore countdown start
            Debug.WriteLine("resetRetro()");
            lock (this) { counterRetro = currentKeyboard.getRetro(); } // pour clavier, default "R" key
            mainWindow.Opacity = 1;
            mainWindow.Show();
            Debug.WriteLine("isHide= " + mainWindow.Visibility);

        }

        /// <summary>
        /// Called by InitializeKeys with the delay of the layout just built, so switching layouts
        /// restarts the countdown at that layout's value.
        /// </summary>
        public void setRetro(int counterRetro)
        { // restore counterRetro
            Debug.WriteLine("setRetro(" + counterRetro + ")");
            lock (this) { this.counterRetro = counterRetro; }
        }


        /// <summary>
        /// Raises the edit window above the main window when it is open. It then nudges the main
        /// window's z-order by toggling Topmost and restoring its value. After that it shows the
        /// keyboard if it is hidden, or fades it out if it is visible.
        /// </summary>
        public void showHideMain()
        {
            if (windowEdit != null)
            {
                windowEdit.Topmost = true;
                windowEdit.Topmost = false;
            }


            bool lasttopmost = mainWindow.Topmost;
            mainWindow.Topmost = true;
            mainWindow.Topmost = lasttopmost;

            if (mainWindow.Visibility == System.Windows.Visibility.Hidden)
            {


                resetRetro();
                // Run after the window is visible again, so an invalid licence immediately fades,
                // disables and locks it as in checkLicense.
                this.checkLicense(); // check and apply Gui colors
            }
            else
            {
                doRetro();
            }
        }

        public void decreaseCounterRetro()
        {
            // Takes the same lock as resetRetro and setRetro, so a decrement cannot overwrite a
            // refill done at the same moment on the UI side.
            lock (this) { counterRetro--; }
        }

        /// <summary>
        /// Starts one background thread per call; the constructor calls it once. The thread runs
        /// loopRetro for the life of the process.
        /// </summary>
        public void startRetro()
        {
            // do retro
            Thread threadRetro = new Thread(loopRetro);
            threadRetro.IsBackground = true; // ends with the application
            threadRetro.Start();


        }

        /// <summary>
        /// With the counter at 3, it sleeps one second three times (3 to 2, 2 to 1, 1 to 0) and
        /// calls doRetro once when the counter reaches 0. After that the outer loop only polls
        /// every 3 seconds until resetRetro or setRetro makes the counter positive again.
        /// </summary>
        public void loopRetro()
        { // while(true)
            while (true)
            {
                if (counterRetro > 0)
                {
                    while (counterRetro > 0)
                    {
                        Thread.Sleep(1000);
                        decreaseCounterRetro();
                        if (counterRetro == 0)
                        {
                            doRetro();
                        }
                    }
                }
                else
                {
                    Thread.Sleep(3000);
                }
            }
        }




        /// <summary>
        /// Rebuilds the panel with the layout at indexKB, the same as the two-argument form.
        /// </summary>
        public void InitializeKeys(WrapPanel wrappanel)
        {
            InitializeKeys(wrappanel, 0);
        }
        /// <summary>
        /// Builds the layout at keyboardList[indexKB] into the panel: it applies the layout's row
        /// width and delay, adds each key by its type, then resizes the window and updates the
        /// position label.
        /// </summary>
        public void InitializeKeys(WrapPanel wrappanel, int indice)
        {
            Debug.WriteLine("Change TO : " + indice);
            // An empty list makes this throw a plain Exception. The list must be loaded by
            // ReadXML, defaultKeyboards or an import first.
            if (keyboardList.Count == 0)
            {
                Debug.WriteLine("Il faut d'abord initialiser la liste de claviers!!!");
                throw new Exception();
            }
            // Stored so that the parameterless methods (next, previous, import, duplicate, new,
            // remove) can rebuild the same panel later.
            this.wrappanel = wrappanel;
            // With three layouts and indexKB at 3 (for example after removing the last one),
            // indexKB becomes 0 and the first layout is shown.
            if (indexKB >= keyboardList.Count)
            {
                indexKB = 0;
            }

            KeyboardSerialized keyboard = (KeyboardSerialized)keyboardList[indexKB];


            if (currentKeyboard == null)
            {
                // Created only on the first call. PropertyChanged is hooked once, here, so each
                // builder event reaches keyboardEvent exactly once.
                CKeySender keySender = new CKeySender();
                currentKeyboard = new MABuildKeyboard(keySender);
                currentKeyboard.PropertyChanged += new PropertyChangedEventHandler(keyboardEvent);
            }
            else
            {
                // On later calls the previous keys are taken off the panel before the new layout's
                // keys are added.
                currentKeyboard.RemoveToWrapPanel(wrappanel);
            }




            // A layout with no keys leaves the builder's row width and delay as they were, and the
            // countdown keeps running unchanged.
            if (keyboard.rows2 != null && keyboard.rows2.Length > 0)
            {
                currentKeyboard.setNbKeysByRow(keyboard.nbKeyByRows);
                currentKeyboard.setRetro(keyboard.retro);
                this.setRetro(keyboard.retro);
            }

            for (int row = 0; keyboard.rows2 != null && row < keyboard.rows2.Length; row++)
            {
                KeyDefinitionSerialized krow = keyboard.rows2[row];
                String[] flatLetters = krow.values;
                // Standard keys pass their labels, plus their sent values when the layout has
                // them. KEYTYPE_SPECIFIC entries are skipped entirely. Every other type is added
                // by its type code alone.
                if (krow.keytype == Key.KEYTYPE_STANDARD)
                {

                    String[] sentValues = krow.sentValues;
                    if (sentValues != null)
                    {
                        currentKeyboard.Add(flatLetters, sentValues);
                    }
                    else
                    {
                        currentKeyboard.Add(flatLetters);
                    }
                }
                else if (krow.keytype != Key.KEYTYPE_SPECIFIC)
                {
                    currentKeyboard.Add(krow.keytype);
                }
            }  //end for
            currentKeyboard.AddToWrapPanel(wrappanel);
            mainWindow.setSize(wrappanel);
            // The label is one-based: indexKB 2 in a list of 5 shows "3/5".
            mainWindow.setKeyboardnum((indexKB + 1) + "/" + keyboardList.Count);

        }


        /// <summary>
        /// Takes the keys off the panel and asks Key to shrink one step. Only when Key accepts the
        /// change does the window move right and down by nbRows × STEPSIZE + 8, with the new size
        /// saved; with five rows that is 5 × STEPSIZE + 8 units on each axis. The panel is rebuilt
        /// either way.
        /// </summary>
        public void decrease_Size(WrapPanel wrappanel)
        {
            resetRetro();
            currentKeyboard.RemoveToWrapPanel(wrappanel);
            Key k = new Key();
            if (k.decreaseSize())
            {
                int diffsize = currentKeyboard.nbRows(wrappanel) * Key.STEPSIZE + 8;
                mainWindow.Left += diffsize;
                mainWindow.Top += diffsize;
                userPref.setValue("size", k.getSize() + "");
            }
            InitializeKeys(wrappanel);
        }
        /// <summary>
        /// Mirror of decrease_Size: after an accepted step the window moves left and up by the same
        /// nbRows × STEPSIZE + 8 amount, and the size is saved.
        /// </summary>
        public void increase_Size(WrapPanel wrappanel)
        {
            resetRetro();
            currentKeyboard.RemoveToWrapPanel(wrappanel);
            Key k = new Key();
            if (k.increaseSize())
            {
                int diffsize = currentKeyboard.nbRows(wrappanel) * Key.STEPSIZE + 8;
                mainWindow.Left -= diffsize;
                mainWindow.Top -= diffsize;
                userPref.setValue("size", k.getSize() + "");
            }
            InitializeKeys(wrappanel);

        }
        /// <summary>
        /// Only takes the keys off the panel. The layout list and indexKB are left as they are.
        /// </summary>
        public void RemoveKeys(WrapPanel wrappanel)
        {
            resetRetro();
            currentKeyboard.RemoveToWrapPanel(wrappanel);
        }

        public void next_Keyboard() { next_Keyboard(wrappanel); }
        /// <summary>
        /// Wraps forward: from the last of five layouts (index 4) it goes to index 0. The new index
        /// is saved before the rebuild so the next start opens the same layout.
        /// </summary>
        internal void next_Keyboard(WrapPanel wrappanel)
        {
            resetRetro();
            indexKB++;
            if (indexKB >= keyboardList.Count)
            {
                indexKB = 0;
            }
            userPref.setValue("indexKB", "" + indexKB);
            InitializeKeys(wrappanel, indexKB);
            undoRetro();
        }
        public void previous_Keyboard() { previous_Keyboard(wrappanel); }
        /// <summary>
        /// Wraps backward: from index 0 with five layouts it goes to index 4, shown as "5/5".
        /// </summary>
        internal void previous_Keyboard(WrapPanel wrappanel)
        {
            resetRetro();
            indexKB--;
            if (indexKB < 0)
            {
                indexKB = keyboardList.Count - 1;
            }
            userPref.setValue("indexKB", "" + indexKB);
            InitializeKeys(wrappanel, indexKB);
            undoRetro();
        }




        /// <summary>
        /// Writes every layout to its numbered file, overwriting old contents. With four layouts,
        /// files 0 to 3 are written and file 4 is deleted if it exists. Because ReadXML stops at
        /// the first missing number, removing file 4 is enough to keep any higher-numbered
        /// leftovers from being read.
        /// </summary>
        public void save_all()
        {
            resetRetro();
            int i = 0;
            for (i = 0; i < keyboardList.Count; i++)
            {
                KeyboardSerialized keyboard = (KeyboardSerialized)keyboardList[i];
                XmlSerializer writer = new XmlSerializer(typeof(KeyboardSerialized));
                StreamWriter file = new StreamWriter(FullPathXMLfiles + i + ".xml");
                writer.Serialize(file, keyboard);
                file.Close();
            }
            if (File.Exists(FullPathXMLfiles + i + ".xml"))
            { // must delete last file in case nb Keyboard is diff
                File.Delete(FullPathXMLfiles + i + ".xml");
            }
            Debug.WriteLine("DELETE " + FullPathXMLfiles + i + ".xml");
        }

        public void restore_Configuration()
        {
            resetRetro();
            // Replaces the in-memory layouts with the presets and resets the index to 0. The saved
            // files keep their old contents until save_all runs.
            defaultKeyboards();
            InitializeKeys(wrappanel);
            undoRetro();
        }



        public void remove_Keyboard()
        {
            resetRetro();
            // At least one layout always stays. With three layouts, removing index 2 leaves two,
            // and InitializeKeys then resets indexKB to 0. Removing index 0 instead shows the
            // layout that moved into that slot.
            if (keyboardList.Count > 1)
            {
                keyboardList.RemoveAt(indexKB);
                InitializeKeys(wrappanel);
                undoRetro();
            }
            else
            {
                warningMessage("Information", Properties.Resources.warning_nomore_keyboard);
            }
        }
        /// <summary>
        /// Flips Topmost and saves it with the boolean setter. The constructor reads this value
        /// back through initTopmost on the next start.
        /// </summary>
        public Boolean topmost_Window()
        {
            resetRetro();
            if (mainWindow.Topmost)
            {
                mainWindow.Topmost = false;
            }
            else
            {
                mainWindow.Topmost = true;
            }
            userPref.setValue("topmost", mainWindow.Topmost);
            return mainWindow.Topmost;
        }
        public Boolean getRepeat_Chars()
        {
            // Defaults to false when the preference has never been written.
            return (userPref.getValue("repeat", false));
        }
        public Boolean changeRepeat_Chars()
        {
            // The toggled value is stored as text ("True" or "False"), and the returned value is
            // read back from the preferences rather than taken from the local variable.
            Boolean repeat = userPref.getValue("repeat", false);
            if (repeat)
            {
                repeat = false;
            }
            else
            {
                repeat = true;
            }
            userPref.setValue("repeat", repeat + "");
            return (getRepeat_Chars());
        }

        /// <summary>
        /// DtdProcessing.Prohibit makes any document containing a DTD throw XmlException. With a
        /// null XmlResolver, the reader does not fetch external resources. Both ReadXML and
        /// do_import pass their files through this reader.
        /// </summary>
        private static XmlReader safeXmlReader(TextReader file)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(file, settings);
        }

        /// <summary>
        /// Reads configBriveVel0.xml, configBriveVel1.xml and so on in order and appends each
        /// layout to the shared list, stopping at the first missing number. With files 0, 1 and 3
        /// present, only 0 and 1 are loaded. It returns false when file 0 is missing or when any
        /// file fails to read; layouts read before the failure stay in the list.
        /// </summary>
        public Boolean ReadXML()
        {
            Boolean success = true;
            try
            {
                // One serializer instance is reused for every file, since all of them hold the
                // same KeyboardSerialized type.
                XmlSerializer reader = new XmlSerializer(typeof(KeyboardSerialized));
                int i = 0;
                while (File.Exists(FullPathXMLfiles + i + ".xml"))
                {
                    Debug.WriteLine("READ FILE " + FullPathXMLfiles + i + ".xml");

                    using (StreamReader file = new StreamReader(FullPathXMLfiles + i + ".xml"))
                    {
                        //LOADING
                        KeyboardSerialized obj = (KeyboardSerialized)reader.Deserialize(safeXmlReader(file));
                        keyboardList.Add(obj);
                        // END LOADING in keyboardList
                    }

                    i++;
                }
                // No file 0 means no saved layouts. The method reports failure so that
                // initKeyBoards installs the presets.
                if (i == 0)
                {
                   return false;
                }
                Debug.WriteLine("Nb keyboards" + keyboardList.Count);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("WARNING: " + ex.Message); // Verifiez le fichier
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Note work if keyboard are initialized !!!
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private Boolean do_import(String filename)
        {
            resetRetro();
            Boolean success = true;
            KeyboardsExported keyboardsExported = new KeyboardsExported();
            
            // The whole file is parsed into a KeyboardsExported before the list is touched. A
            // parse error, or a file holding no layouts, therefore leaves the current layouts in
            // place and returns false.
            XmlSerializer reader = new XmlSerializer(typeof(KeyboardsExported));
            try
            {
                using (StreamReader file = new StreamReader(filename))
                {
                    keyboardsExported = (KeyboardsExported)reader.Deserialize(safeXmlReader(file));
                }
                // A file with no keyboard leaves the current ones in place.
                if (keyboardsExported.keyboards == null || keyboardsExported.keyboards.Length == 0)
                    throw new InvalidDataException("No keyboard in " + filename);
                // Existing layouts are dropped only after the file has parsed and holds at least
                // one layout. The imported ones then take positions 0 onward in file order.
                keyboardList.RemoveRange(0, keyboardList.Count);
                for(int i=0;i<keyboardsExported.keyboards.Length; i++)
                {
                    keyboardList.Add(keyboardsExported.keyboards[i]);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("ERROR " + ex.Message); // Verifiez le fichier
                success = false;
            }
            Debug.WriteLine("File " + filename);

            // The panel is rebuilt whether or not the import succeeded. If indexKB now points past
            // the imported list, InitializeKeys resets it to 0.
            InitializeKeys(wrappanel);
            undoRetro();
            return success;
        }
        internal void import_Keyboard()
        {
            resetRetro();
            // Only a confirmed dialog (ShowDialog returning true) leads to an import; cancelling
            // changes nothing. The message shown depends on do_import's result.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.FileName = "BriveVel-export";
            dlg.DefaultExt = ".xml";
            dlg.Filter = "Documents (.xml)|*.xml";
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string filename = dlg.FileName;

                if (do_import(filename))
                {
                    warningMessage("Import", Resources.import_successful);
                }
                else
                {
                    errorMessage("Import", Resources.import_error);
                }
            }
        }
        /// <summary>
        /// Root type for export files, so a single XML file holds every layout in list order.
        /// do_export writes this type and do_import reads it back.
        /// </summary>
        public class KeyboardsExported
        {
            public KeyboardSerialized[] keyboards;
        }
        private Boolean do_export(String filename)
        {
            resetRetro();
            KeyboardsExported keyboardsExported = new KeyboardsExported();
            // The array holds the same KeyboardSerialized objects as the list, not copies, so
            // serialization sees the current in-memory state.
            keyboardsExported.keyboards = new KeyboardSerialized[keyboardList.Count];

            for(int i = 0 ; i<keyboardList.Count; i++)
            {
                keyboardsExported.keyboards[i] = (KeyboardSerialized)keyboardList[i];
            }
                
            Boolean success = true;
            // Any exception from creating the file or serializing is logged and turned into a
            // false return, which export_Keyboard reports to the user as an error.
            try
            {
                XmlSerializer writer = new XmlSerializer(typeof(KeyboardsExported));
                StreamWriter file = new StreamWriter(filename);
                writer.Serialize(file, keyboardsExported);
                file.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                success = false;
            }
            return success;
        }
        internal void export_Keyboard()
        {
            resetRetro();
            // Same extension, filter and default name as the import dialog, so an exported file is
            // offered again when importing.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.Filter = "Documents (.xml)|*.xml"; // Filter files by extension
            dlg.FileName = "BriveVel-export"; // Default file name

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string filename = dlg.FileName;
                Debug.WriteLine("File " + filename);
                if (do_export(filename))
                {
                    warningMessage("Export", Resources.export_successful);
                }
                else
                {
                    errorMessage("Export", Resources.export_error);
                }
            }
        }
        internal void duplicate_Keyboard()
        {
            resetRetro();
            // Builds a new layout with new KeyDefinitionSerialized objects, but the values and
            // sentValues arrays are the same array instances as the original's, so both layouts
            // share them. The copy is appended and shown: with three layouts it lands at index 3,
            // labelled "4/4".
            KeyboardSerialized old = (KeyboardSerialized)keyboardList[indexKB];
            KeyboardSerialized newk = new KeyboardSerialized();

            // The copy's name is the original's with "Copy" appended.
            newk.names = old.names+"Copy";
            newk.nbKeyByRows = old.nbKeyByRows;
            newk.retro = old.retro;
            newk.rows2 = new KeyDefinitionSerialized[old.rows2.Length];
            for(int i=0; i< old.rows2.Length; i++)
            {
                KeyDefinitionSerialized ele = new KeyDefinitionSerialized();
 
                ele.keytype =  old.rows2[i].keytype;
                ele.sentValues = old.rows2[i].sentValues;
                ele.values = old.rows2[i].values;
                 
                newk.rows2[i] = ele;
            }
            keyboardList.Add(newk);
            indexKB = keyboardList.Count - 1; // index last
            InitializeKeys(wrappanel, indexKB);
            undoRetro();
        }


        public static void warningMessage(String title, String message)
        {
            // The title is passed as given and the message normally comes from the localized
            // resources. Shown with Show, the same way as the other two helpers.
            WindowBox windowBox = new WindowBox();
            windowBox.messageBox(title, message, WindowBox.WINDOW_BOX_WARNING);
            windowBox.Show();
        }

        public static void errorMessage(String title, String message)
        {
            WindowBox windowBox = new WindowBox();
            windowBox.messageBox(title, message, WindowBox.WINDOW_BOX_ERROR);
            windowBox.Show();
        }
        public static void copyrightMessage(String title)
        {
            WindowBox windowBox = new WindowBox();
            windowBox.messageBox(title, WindowBox.WINDOW_BOX_COPYRIGHT);
            windowBox.Show();
        }

        /// <summary>
        /// Uses the License left in the license field, which the constructor sets through
        /// statusLicense. Each of the three outcomes (update available, already current, error)
        /// sets the box text. When an update is available, downloadUri is also started as a
        /// process.
        /// </summary>
        public void product_update()
        {
            WindowBox windowBox = new WindowBox();
            int answer = license.checkUpdate(urlUpdate, currentVersion);
            if (answer == License.UPDATE_TO_UPDATE)
            {
                windowBox.messageBox("Update", Properties.Resources.update_to_update, WindowBox.WINDOW_BOX_INFO);
                Debug.WriteLine("Start " + downloadUri);
                System.Diagnostics.Process.Start(new ProcessStartInfo(downloadUri));
                
            }
            else if (answer == License.UPDATE_UPDATED)
            {
                windowBox.messageBox("Update", Properties.Resources.update_updated, WindowBox.WINDOW_BOX_INFO);

            }
            else
            {
                windowBox.messageBox("Update", Properties.Resources.update_error, WindowBox.WINDOW_BOX_ERROR);

            }

            windowBox.Show();
        }
        /// <summary>
        /// Keeps an "installed" flag under LocalMachine so each notification goes out only when the
        /// state changes. Calling with "installed" twice sends one notification. Any action other
        /// than "installed" is treated as an uninstall. Exceptions are written to the console and
        /// swallowed.
        /// </summary>
        public void setRegistration(String action)
        {
            license = new License("BriveVel");
            if (action == "installed")
            {
                try
                {
                    UserPref userPref = new UserPref("BriveVel", Registry.LocalMachine);
                    Boolean isSet = userPref.getValue("installed", false);
                    if (isSet == false)
                    {
                        userPref.setValue("installed", true);
                        license.checkUpdate(registrationUri + "installed", currentVersion);
                        Console.WriteLine("installed");
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine("error => " + e.Message);
                }

            }
            else
            {

                try
                {
                    UserPref userPref = new UserPref("BriveVel", Registry.LocalMachine);
                    Boolean isSet = userPref.getValue("installed", false);
                    if (isSet == true)
                    {
                        userPref.setValue("installed", false);
                        license.checkUpdate(registrationUri + "uninstalled", currentVersion);
                        Console.WriteLine("uninstalled");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error => " + e.Message);
                }
            }
        }

        internal void new_Keyboard()
        {
            resetRetro();
            // A new layout starts with 10 keys per row, a 15-second delay and a single "a"/"A"
            // key. It is inserted at indexKB, so it takes the current slot and is shown. The
            // previous layout moves one place up: viewing 2/5 becomes 2/6 for the new layout, and
            // the old one becomes 3/6.
            KeyboardSerialized keyboard = new KeyboardSerialized();
            keyboard.nbKeyByRows = 10;
            keyboard.retro = 15;
            keyboardList.Insert(indexKB, keyboard);
            // Filling rows2 after the insert still affects the stored layout, because the list
            // holds a reference to this same object.
            keyboard.rows2 = new KeyDefinitionSerialized[1];
            KeyDefinitionSerialized krow = new KeyDefinitionSerialized();


            krow.sentValues = new String[] { "a", "A" };
            krow.values = new String[] { "a", "A" };
            krow.keytype = Key.KEYTYPE_STANDARD;
            
            keyboard.rows2[0] = krow;
            
            InitializeKeys(wrappanel);
            undoRetro();

        }

        /// <summary>
        /// Every property change on the builder counts as activity and restarts the countdown. The
        /// suggestion box then gets the current word three times, the last two with "z" and "e"
        /// appended: for "cha" it shows "cha  chaz  chae".
        /// </summary>
        private void keyboardEvent(Object sender, PropertyChangedEventArgs e)
        {
            Debug.WriteLine("keyboardEvent => " + Key.word);
            this.resetRetro();
            this.mainWindow.myTBsuggestion.Text = Key.word+"  "+Key.word+"z  "+Key.word+"e";
      
        }

        public void apply_Suggestion(String s)
        {
            // Forwards the chosen suggestion to the builder, so the layout must already be built.
            currentKeyboard.apply_Suggestion(s);
        }
    }

}
