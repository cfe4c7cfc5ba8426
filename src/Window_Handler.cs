/// <summary>
/// CommonWindowObject's button events; eventText names the button that was pressed.
/// </summary>
public delegate void Window_Handler(string eventText);
