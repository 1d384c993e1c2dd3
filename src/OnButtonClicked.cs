/// <summary>
/// Click of a shop item button, with the ID of the item it shows.
/// </summary>
public delegate void OnButtonClicked(int _ID);
