/*
 * Numbered in-game look: header and footer sprite names, plus two cat colors stored as strings.
 */
using UnityEngine;

namespace Modules.App.Data.Environments
{
    public class InGameEnvironment
    {
        public int Number;
        public string FooterSprite;
        public string HeaderSprite;
        public string CatTintColor;
        public string CatRimColor;
    }
}
