// Game class (from its call sites): the board layout of one row of the event table.
using System.Collections;

public class EventInfo
{
    public int _width;
    public int _height;
    public int _sizeX;
    public int _sizeY;
    public int _intervalX;
    public int _intervalY;
    public float _posX;
    public float _posY;

    /// <summary>
    /// Each of the eight keys must be in the row: a Hashtable gives null for a missing key, and
    /// ToString on it throws. GameData keeps every value as text, so each is parsed back here.
    /// </summary>
    public EventInfo(Hashtable data)
    {
        _width = GameManager.CultureNumericInt(data["width"].ToString());
        _height = GameManager.CultureNumericInt(data["height"].ToString());
        _sizeX = GameManager.CultureNumericInt(data["sizex"].ToString());
        _sizeY = GameManager.CultureNumericInt(data["sizey"].ToString());
        _intervalX = GameManager.CultureNumericInt(data["intervalx"].ToString());
        _intervalY = GameManager.CultureNumericInt(data["intervaly"].ToString());
        // Only the two positions are read as fractional numbers; the other six fields are whole
        // numbers.
        _posX = GameManager.CultureNumeric(data["posx"].ToString());
        _posY = GameManager.CultureNumeric(data["posy"].ToString());
    }
}
