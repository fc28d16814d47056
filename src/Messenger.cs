using System;
using System.Collections.Generic;

/// <summary>
/// Table of message listeners; Cleanup clears it.
/// </summary>
static internal class Messenger
{
  public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

  public static void Cleanup()
  {
    eventTable.Clear();
  }
}
