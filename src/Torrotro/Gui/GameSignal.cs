/*
 * Declares the gameplay signal types as nested Zenject signals. Most carry no data and report a
 * click; ClickOnPencil and ClickOnTone carry an int, while ChangeColor and Pipette carry a Color.
 * A signal must be registered with BindSignal before anything can inject it.
 */
using Acme.Gui;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class GameSignal
	{
		public class NoAdsClick : Signal<NoAdsClick> {}
		public class ExitGameClick : Signal<ExitGameClick> {}
		public class ExitGameAcceptClick : Signal<ExitGameAcceptClick> {}
		public class ExitGameCancelClick : Signal<ExitGameCancelClick> {}
		public class UndoClick : Signal<UndoClick> {}
		public class PipetteClick : Signal<PipetteClick> {}
		public class CompleteClick : Signal<CompleteClick> {}
		public class CompletePickUpClick : Signal<CompletePickUpClick> {}
		public class CompleteCancelClick : Signal<CompleteCancelClick> {}
		public class CompleteVideoClick : Signal<CompleteVideoClick> {}
		public class CompletePickedUp : Signal<CompletePickedUp> {}
        public class ClickOnPencil : Signal<ClickOnPencil, int> {}
        public class ClickOnTone : Signal<ClickOnTone, int> {}
        public class ChangeColor : Signal<ChangeColor, Color> {}
        public class Pipette : Signal<Pipette, Color> {}
    }
}
