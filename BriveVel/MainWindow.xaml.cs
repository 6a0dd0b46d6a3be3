/*
 * Drives the keyboard window. The constructor points the working directory at the program's
 * folder, builds the UIControl that owns the keys and most actions, installs the license, lays out
 * the keys and creates the tray icon. Almost every menu and mouse handler passes its work to
 * UIControl and hides the suggestion popup. As the input box text changes, a hidden, spell-checked
 * copy of that text supplies suggestions, which are split over two columns of the popup. The copy
 * is only created in OnWindowLoaded, so show_Suggestion relies on the Loaded event having fired
 * first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace BriveVel
{
  /// <summary>
  /// Logique d'interaction pour MainWindow.xaml
  /// </summary>
  public partial class MainEasyKB : System.Windows.Window
  {
    /// <summary>
    /// Built in the constructor with this window, and the target of nearly every handler below.
    /// </summary>
    UIControl uiControl;
    /// <summary>
    /// Hidden, spell-checked copy of myTBsuggestion, created by init_Suggestion and used only to
    /// read spelling errors; it stays null until the window has loaded.
    /// </summary>
    private TextBox myTBsuggestionDup;
    [DllImport("user32.dll")]
    static extern bool SetCursorPos(int X, int Y);
    [DllImport("user32.dll")]
    static extern bool GetCursorPos(ref System.Windows.Point pt);

    public MainEasyKB()
    {
      // Runs before anything else so that relative file paths opened later resolve against the
      // program's folder rather than the launch directory.
      changeCurrentDir();

      InitializeComponent();
      string[] args=Environment.GetCommandLineArgs();

      uiControl = new UIControl(this);

      Debug.WriteLine("---args[0]="+args[0]);
      Title = "MA Keyboard";
      Debug.WriteLine("args.Length="+args.Length);

      uiControl.installLicense();

      // The length test guards args[1]. With exactly "--systray" the keys are laid out but
      // undoRetro is skipped; with any other argument, or none, undoRetro runs after the layout.
      if((args.Length>1) && args[1].CompareTo("--systray")==0){
        Debug.WriteLine("---args[0]="+args[0]);
        Debug.WriteLine("---args[1]="+args[1]);
        uiControl.InitializeKeys(UIMainWrapPanel);
      }
      else{
        uiControl.InitializeKeys(UIMainWrapPanel);
        uiControl.undoRetro();
      }

      // initialisation de systray
      Systray systray = new Systray(uiControl);
    }

    private void changeCurrentDir()
    { // sinon l'installation par msi lance "brivevel.exe --systray" :
      // en CurrentDirectory System32 donc le fichier "keyboardRepetition.config"
      // n'est pas charge

      string[] args=Environment.GetCommandLineArgs();
      string progPath=args[0]; // contient le chemin du programme ;)
      string currentDirectory=".";
      // For example, C:\Apps\brivevel.exe gives C:\Apps, and a bare name with no backslash keeps
      // ".".
      if(progPath.Contains('\\'))
          currentDirectory=progPath.Substring(0,progPath.LastIndexOf('\\'));
      Debug.WriteLine("programName="+progPath);
      Debug.WriteLine("CurrentDirectory="+currentDirectory);
      Environment.CurrentDirectory=currentDirectory;
    }

    /// <summary>
    /// Keeps the window flag and the toggle button in step; topmost_Window passes in the state
    /// returned by UIControl.
    /// </summary>
    public void initTopmost(bool isTop)
    {
      Topmost=isTop;
      Debug.WriteLine("               TOPMOST = > "+isTop);
      btTopmost.IsChecked=Topmost;
    }

    private void increase_size(object sender, MouseButtonEventArgs e)
    {
      uiControl.increase_Size(UIMainWrapPanel);
    }
    private void increaseSize(object sender, MouseButtonEventArgs e)
    {
      uiControl.increase_Size(UIMainWrapPanel);
    }
    private void decreaseSize(object sender, MouseButtonEventArgs e)
    {
      uiControl.decrease_Size(UIMainWrapPanel);
    }

    /// <summary>
    /// The window can be dragged only while Key.noRepetitionKey is true, so a press meant for a
    /// repeating key does not move it; resetRetro runs on every press either way.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      Debug.WriteLine("OnMouseLeftButtonDown "+Key.noRepetitionKey);
      if(Key.noRepetitionKey){
        base.OnMouseLeftButtonDown(e);
        this.DragMove();
      }
      uiControl.resetRetro();
    }

    private void exit_Window(object sender, RoutedEventArgs e)
    {
      // Environment.Exit ends the process at once with code 0, without the usual window closing
      // sequence.
      Environment.Exit(0);
    }
    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
      this.Background = Brushes.AntiqueWhite;
      this.Width = 600;
    }

    private void image_gotFocus(object sender, RoutedEventArgs e)
    {
      WrapPanel wpButton = (WrapPanel)sender;

      // Every child WrapPanel grows by 2 in each direction and loses its margin, and
      // image_lostFocus undoes this, so the two must fire in pairs or the icons drift in size. For
      // example, a 30x30 icon with margin 2 becomes 32x32 with no margin, then goes back.
      for(int i=0 ; i < wpButton.Children.Count ; ++i){
        if(wpButton.Children[i].DependencyObjectType.Name=="WrapPanel")
        {
          WrapPanel wpIcon = (WrapPanel)wpButton.Children[i];
          wpIcon.Width=wpIcon.Width+2;
          wpIcon.Height=wpIcon.Height+2;
          wpIcon.Margin=new Thickness(0,0,0,0);
        }
      }
    }

    private void image_lostFocus(object sender, RoutedEventArgs e)
    {
      WrapPanel wpButton = (WrapPanel)sender;
      for(int i=0 ; i < wpButton.Children.Count ; ++i){
        if(wpButton.Children[i].DependencyObjectType.Name=="WrapPanel")
        {
          WrapPanel wpIcon = (WrapPanel)wpButton.Children[i];
          wpIcon.Width=wpIcon.Width-2;
          wpIcon.Height=wpIcon.Height-2;
          wpIcon.Margin=new Thickness(2,2,2,2);
        }
      }
    }

    public void setKeyboardnum(string s)
    {
      keyboardnum.Text = s;
    }

    public void setSize(WrapPanel wrappanel)
    {
      setSize(wrappanel,0);
    }
    public void setSize(WrapPanel wrappanel, int heightPadding)
    {
      // The window height is the panel height plus the menu height plus 20 plus any padding, and
      // the width is the panel width plus 50. A panel narrower than 400 sets the width to 470
      // instead. For example, a 300x200 panel with a 30-high menu gives 470x250, and a 500-wide
      // panel gives 550.
      this.Height = wrappanel.Height+globalMenu.Height+20+heightPadding;
      this.Width = wrappanel.Width + 50;
      if(wrappanel.Width<400)
        this.Width=470;
    }

    private void test_debug(object sender, RoutedEventArgs e)
    {
      uiControl.setNullAction();
    }

    private void previous_Keyboard(object sender, MouseButtonEventArgs e)
    {
      uiControl.previous_Keyboard(UIMainWrapPanel);
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void next_Keyboard(object sender, MouseButtonEventArgs e)
    {
      uiControl.next_Keyboard(UIMainWrapPanel);
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void duplicate_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.duplicate_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void new_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.new_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void import_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.import_Keyboard();
    }

    private void export_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.export_Keyboard();
    }

    private void edit_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.edit_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void brivevel_license(object sender, RoutedEventArgs e)
    {
      uiControl.brivevel_license();
    }

    private void save_all(object sender, RoutedEventArgs e)
    {
      uiControl.save_all();
    }

    private void remove_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.remove_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    /// <summary>
    /// This overload, raised by a routed event, calls UIControl without the panel, unlike the mouse
    /// overload above.
    /// </summary>
    private void next_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.next_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void previous_Keyboard(object sender, RoutedEventArgs e)
    {
      uiControl.previous_Keyboard();
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void restore_Configuration(object sender, RoutedEventArgs e)
    {
      uiControl.restore_Configuration();
    }

    private void topmost_Window(object sender, RoutedEventArgs e)
    {
      // UIControl returns the new topmost state, and initTopmost applies it to the window and the
      // toggle button.
      initTopmost(uiControl.topmost_Window());
    }

    private void changeRepeat_Chars(object sender, RoutedEventArgs e)
    {
      // The returned state is written to the button, then initRepeat reads it back from UIControl
      // and copies it into Key.repeat.
      btRepeat.IsChecked=uiControl.changeRepeat_Chars();
      initRepeat();
    }

    public void initRepeat()
    {
      btRepeat.IsChecked=uiControl.getRepeat_Chars();
      // Key.repeat is static, so this one setting is shared by every key.
      Key.repeat=btRepeat.IsChecked;
    }

    private void close_Keyboard(object sender, MouseButtonEventArgs e)
    {
      uiControl.doRetro();
    }

    private void copyright_Keyboard(object sender, RoutedEventArgs e)
    {
      UIControl.copyrightMessage("Copyrights");
    }
    private void product_update(object sender, RoutedEventArgs e)
    {
      uiControl.product_update();
    }

    private void changeRepeatTimeBefore(object sender,
                                        TextChangedEventArgs args)
    {
    }

    // Suggestion: popup and code

    private void init_Suggestion()
    {
      // The copy stays hidden inside wp1, and spell checking must be on for its GetSpellingError
      // to return anything. The visible input box also gets spell checking, accepting both
      // pre-reform and post-reform spellings.
      myTBsuggestionDup=new TextBox();
      myTBsuggestionDup.Width = 200;
      myTBsuggestionDup.Height = 50;
      myTBsuggestionDup.Background = Brushes.Aquamarine;
      myTBsuggestionDup.Name="myTBsuggestionDup";
      myTBsuggestionDup.SpellCheck.IsEnabled=true;
      myTBsuggestionDup.Visibility = Visibility.Hidden;
      wp1.Children.Add(myTBsuggestionDup);

      SpellCheck.SetIsEnabled(myTBsuggestion, true);
      SpellCheck.SetSpellingReform(myTBsuggestion, SpellingReform.PreAndPostreform);

      wpPopup.Visibility=Visibility.Hidden;
    }

    private void show_Suggestion(object sender,
                                 TextChangedEventArgs args)
    {
      // Old suggestions are cleared and the popup hidden before each lookup, so the popup only
      // reappears through popup_add when the current word has an error.
      popup_empty();
      myTBsuggestionDup.Text=myTBsuggestion.Text;
      // The last Focus call puts keyboard focus back on the input box, so typing continues there.
      myTBsuggestionDup.Focus();
      myTBsuggestion.Focus();

      // With no spelling error the popup stays hidden, as popup_empty left it, and the window
      // keeps its size.
      // Setting Text puts the copy's caret at 0, so the word is looked up at the input box's caret:
      // the character before it is the last one typed.
      SpellingError error = myTBsuggestionDup.GetSpellingError(Math.Max(0, myTBsuggestion.CaretIndex - 1));
      if (error!=null){
        // j counts suggestions: odd ones go to the first column and even ones to the second. For
        // example, five suggestions put 1, 3 and 5 in popup1_content and 2 and 4 in
        // popup2_content. More than eight suggestions add 20 to the window height to fit the
        // longer columns.
        int j=0;
        foreach (string s in error.Suggestions)
        {
          ++j;
          if(j%2==1)
            popup_add(popup1_content,s);
          else
            popup_add(popup2_content,s);
        }
        if(j>8)
        {
          setSize(UIMainWrapPanel,20);
        }
        else{
          setSize(UIMainWrapPanel,0);
        }

      }
    }

    private void popup_empty()
    {
      popup1_content.Children.Clear();
      popup2_content.Children.Clear();
      wpPopup.Visibility=Visibility.Hidden;
    }

    protected void popup_close(object sender, RoutedEventArgs e)
    {
      wpPopup.Visibility=Visibility.Hidden;
    }

    private void popup_select(object sender,
                              MouseButtonEventArgs e)
    {
      // Clicking a suggestion hands its text to UIControl.apply_Suggestion and hides the popup.
      TextBlock tblSender = (TextBlock)sender;

      uiControl.apply_Suggestion(tblSender.Text);

      wpPopup.Visibility=Visibility.Hidden;
    }

    private void suggestion_FocusOn(object sender,
                                    MouseEventArgs args)
    {
      TextBlock tb=(TextBlock)sender;
      // Paired with suggestion_FocusOff, which takes the 2 points back off, so the text returns to
      // size 11 only when enter and leave alternate.
      tb.FontSize=tb.FontSize+2;
      tb.Foreground=Brushes.Black;
      tb.FontWeight=FontWeights.Bold;
    }

    private void suggestion_FocusOff(object sender,
                                     MouseEventArgs args)
    {
      TextBlock tb=(TextBlock)sender;
      tb.FontSize=tb.FontSize-2;
      tb.Foreground=Brushes.Brown;
      tb.FontWeight=FontWeights.Normal;
    }

    /// <summary>
    /// Each suggestion becomes a brown, 11-point TextBlock wired to the click and hover handlers.
    /// Every call also moves the popup to a left margin of 100 and a top margin of the key panel
    /// height minus 10, then shows it.
    /// </summary>
    private void popup_add(StackPanel panel, string suggestion)
    {
      // The current Topmost value is kept here so the toggle at the end can restore it.
      bool bTopmost=Topmost;
      TextBlock tb=new TextBlock();

      tb.FontSize=11;
      tb.Foreground=Brushes.Brown;
      tb.MouseLeftButtonDown+=new MouseButtonEventHandler(popup_select);
      tb.ToolTip="Select: "+suggestion;
      tb.Height=16;
      tb.Margin=new Thickness(0,0,0,0);
      tb.Padding=new Thickness(0,0,0,0);
      tb.Text=suggestion;
      tb.MouseEnter+=new MouseEventHandler(suggestion_FocusOn);
      tb.MouseLeave+=new MouseEventHandler(suggestion_FocusOff);
      panel.Children.Add(tb);

      wpPopup.Margin=new Thickness(100,UIMainWrapPanel.Height-10,0,0);
      wpPopup.Visibility=Visibility.Visible;

      // remise a la configuration de do_retro pour eviter le bug sans dialogBox :
      Topmost=false;
      Topmost=bTopmost;

    }

    private void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
      Debug.WriteLine("OnWindowLoaded "+sender.GetType().ToString());
      init_Suggestion();
      initRepeat();
      // Releasing the left button anywhere on the window calls Key.stopRepeat, which ends key
      // repetition.
      this.MouseLeftButtonUp+=new MouseButtonEventHandler(Key.stopRepeat);
    }
  }
}
