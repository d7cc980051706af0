/*
 * Lists five hair colors, numbered from zero (White) to four (Black).
 */
namespace rabcrClient;

enum HairColor
    {
    White,
    Blond,
    Red,
    Brown,
    Black
    }
