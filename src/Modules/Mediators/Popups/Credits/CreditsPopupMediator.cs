/*
 * Controls the credits popup: it plays the open and close sounds and hides the popup on the close
 * button. Each Showing refills the content: it sets a fixed title, moves the scroll content back
 * to its origin, and writes two fixed multi-line text blocks into the popup's two text fields. It
 * then rebuilds the scroll rect so layout uses the new text. Activation subscribes three popup
 * events and Deactivation removes the same three.
 */
using Common.Tools;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.Credits;
using Modules.App.Models.Types.Const;
using UnityEngine;

namespace Modules.Mediators.Popups.Credits
{
    public class CreditsPopupMediator : PopupViewMediator
    {
        private PopupCredits _popupCredits;

        public CreditsPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupCredits = _uiManager.CreditsPopup;
            _popupCredits.Showing += CreditsPopup_Showing;
            _popupCredits.Hiding += CreditsPopup_Hiding;
            _popupCredits.CloseClicked += CreditsPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _popupCredits.Showing -= CreditsPopup_Showing;
            _popupCredits.Hiding -= CreditsPopup_Hiding;
            _popupCredits.CloseClicked -= CreditsPopup_CloseClicked;
            _popupCredits = null;
        }

        private void CreditsPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);
            _popupCredits.SetTitle("© 2016 Sample Media Ltd.");

            var rt = _popupCredits.RectContent;
            // Resetting to zero on every show starts the content at its origin rather than where
            // the last scroll left it. Vector3.zero converts implicitly to the Vector2
            // anchoredPosition, dropping z.
            rt.anchoredPosition = Vector3.zero;

            // A regular string whose line breaks come from \n escapes. It is passed unchanged to
            // SetContentRelianceText.
            var reliance = "Aaron Belk\nBianca Corlett\nCyrus Dennard\nDana Elsworth\nEdgar Fenwick\nFiona Garrity\nGavin Holbrook\nHazel Ingram\nIvan Jessup\nJolene Kearns\nKurt Lindell\nLena Marsh\nMiles Norcott\nNadia Oakes\nOscar Pruitt\nPaula Quill\nQuentin Rusk\nRhea Stanton\nSilas Thorne\nTara Upton\nUlric Vance\nVera Wilde\nWade Yarrow\nXena Zeller\nYusuf Abbot\nZora Blaine\nAdrian Cole\nBrenda Doyle\nCarl Easton\nDelia Frost\nEmmett Gale\nFlora Hatch\nGlen Irving\nHolly Jarvis\nIan Kemp\nJanet Lowry\nKeith Mercer\nLydia Nash\nMarcus Orr\nNora Pike\nOwen Quade\nPriya Rowe\nReed Sutter\nSelma Tate\nTobias Vale\nUna Webb\nVictor Yule\nWendy Zane\nXavier Ames\n\nLike us: www.facebook.com/examplestudio  \nFollow us: https://twitter.com/ExampleStudio \nWatch us: \n \thttp://www.youtube.com/examplestudio \nVisit us: \n\thttp://www.studio-one.example \nThe LORVOZA Game: www.facebook.com/LORVOZAGame";

            // A verbatim string, so its real line breaks become newlines in the text. Its size and
            // color tags are rich-text markup that only shows as styling where the receiving text
            // component supports rich text.
            var cylavik = @"<size=70> <color=#3BB2F6FF> Project Manager
 </color> </size>Peter Anselm

<size=70> <color=#3BB2F6FF> Game Designers
 </color> </size>Martin Brask
Oleg Corwin

<size=70> <color=#3BB2F6FF> Level Designer
 </color> </size>Denis Falk

<size=70> <color=#3BB2F6FF> Programmers
 </color> </size>Lead Programmer - Roman Gerlach
Game Core Logic - Boris Hallam
UI Logic - Igor Jansen
Server Logic - Lev Kessler
SDK Programmer - Irina Lund

<size=70> <color=#3BB2F6FF> QA
 </color> </size>Lead QA - Pavel Moser
QA Tester - Anton Nolte
QA Tester - Vera Ostrom

<size=70> <color=#3BB2F6FF> Artists
 </color> </size>Team Lead - Kirill Pascoe
Lead Artist - Daria Quist
UI artist - Gleb Rainer
2D artist - Yuri Sollen
2D artist - Timur Tolman
2D artist - Nina Ulven
Concept artist - Sofia Varga
VFX artist - Fedor Wendt
Tech artist - Artur Ziegler

<size=70> <color=#3BB2F6FF> Management
 </color> </size>Lead Product Manager - Stefan Abele
Co-Founder and Chairman - Mark Brenner
CEO - Lara Castell
CTO - Egor Dalton
Art Director - Ilya Engstrom

Follow us on Facebook 
www.facebook.com/exampledev
Follow us on Twitter 
www.twitter.com/exampledev

Web: www.dev-two.example";


            _popupCredits.SetContentRelianceText(reliance);
            _popupCredits.SetContentILogosText(cylavik);
            // The rebuild is called after both texts are set, so the scroll rect updates against
            // the new content rather than the size it had before.
            _popupCredits.ScrollRect.Rebuild(UnityEngine.UI.CanvasUpdate.LatePreRender);
        }

        private void CreditsPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void CreditsPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _uiManager.Hide(_popupCredits);
        }
    }
}
