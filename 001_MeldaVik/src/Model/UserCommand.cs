/*
 * Represents a user command as a display title paired with its Order string.
 */
namespace MeldaVik.Model;

public class UserCommand
{
    public UserCommand()
    {
    }

    public UserCommand(string title, string order)
    {
        Title = title;
        Order = order;
    }

    public string Title { get; set; }

    public string Order { get; set; }
}
