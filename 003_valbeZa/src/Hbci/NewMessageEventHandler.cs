/*
 * Declares the handler type for events that carry a string argument.
 */
using calraFen;

namespace valbeZa.Hbci;

public delegate void NewMessageEventHandler(object source, StringEventArgs e);
