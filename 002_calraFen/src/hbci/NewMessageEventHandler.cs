namespace calraFen;

/// <summary>
/// Receives the messages of a bank download as they come (the bank's answers and the lines read).
/// </summary>
public delegate void NewMessageEventHandler(object source, StringEventArgs e);
