/*
 * Routes commands raised on one control to handlers registered per command, keyed by the command's
 * Id; a command with no registered handler is ignored.
 */
using System;
using System.Collections.Generic;
using Bridezo.Windows;
using Bridezo.Controls;

namespace Passwords
{
  public class CommandHandler
  {
    private Dictionary<int, EventHandler<CommandEventArgs>> handlers = new Dictionary<int,EventHandler<CommandEventArgs>>();
    public CommandHandler(Control control)
    {
      control.CommandRaised += new EventHandler<CommandEventArgs>(OnCommand);
    }
    public void RegisterCommand(Command command, EventHandler<CommandEventArgs> handler)
    {
      // Registering the same command again replaces its earlier handler instead of adding a second
      // one.
      handlers[command.Id] = handler;
    }

    void OnCommand(object sender, CommandEventArgs e)
    {
      var cmd = e.Command as Command;
      int id = cmd.Id;
      EventHandler<CommandEventArgs> handler;
      if (handlers.TryGetValue(id, out handler))
      {
        handler(sender, e);
      }
    }
  }
}
