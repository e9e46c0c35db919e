/*
 * Declares ActionEventHandler, a delegate taking a sender and ActionEventArgs.
 */
#region Using Directives
#endregion

#region Event Argument Classes

public delegate void ActionEventHandler(object sender, ActionEventArgs e);
#endregion
