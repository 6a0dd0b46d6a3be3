using System.Windows;

namespace BriveVel
{
  public partial class App : Application
  {
      // App class implements the logic of the application, typically methods
      // dealing with application-wide startup and shutdown events, as well as
      // management of global resources.
      // This class introduces the Program entry-point, which contains at least
      // an instance of the App class. Note that only once instance of the App
      // class can be used in an application. Our App class will operate all the
      // time while the application is running.
  }

}
