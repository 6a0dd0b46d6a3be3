namespace BriveVel.keyboard
{
    using System.Windows.Controls;
}
