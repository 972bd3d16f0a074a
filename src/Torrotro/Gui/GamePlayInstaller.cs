/*
 * Sets up the gameplay scene's Zenject container. It registers every gameplay signal type, wraps
 * them in the three signal-group objects, and binds the window factory, completion reward, colour
 * tones and the palette, option panel, exit and completion controllers. InstallBindings runs the
 * four install steps in order.
 */
using System;
using Acme;
using Torrotro.Coloring;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class GamePlayInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			InstallSignals();
			InstallPrefabs();
			InstallHelpers ();
			InstallManagers();
		}

		private void InstallSignals()
		{
			Container.BindSignal<GameSignal.NoAdsClick>();
			Container.BindSignal<GameSignal.PipetteClick>();
			Container.BindSignal<GameSignal.UndoClick>();
			Container.BindSignal<GameSignal.ClickOnPencil>();
			Container.BindSignal<GameSignal.ClickOnTone>();
			Container.BindSignal<GameSignal.ChangeColor>();
			Container.BindSignal<GameSignal.Pipette>();
			Container.BindSignal<GameSignal.ExitGameClick>();
			Container.BindSignal<GameSignal.ExitGameCancelClick>();
			Container.BindSignal<GameSignal.ExitGameAcceptClick>();
			Container.BindSignal<GameSignal.CompleteClick>();
			Container.BindSignal<GameSignal.CompleteCancelClick>();
			Container.BindSignal<GameSignal.CompletePickUpClick>();
			Container.BindSignal<GameSignal.CompleteVideoClick>();
			Container.BindSignal<GameSignal.CompletePickedUp>();
			// Each group asks for its signals in its constructor, so removing a BindSignal line
			// above makes resolving that group fail.
			Container.Bind<OptionPanelSignals>().To<OptionPanelSignals>().AsSingle();
			Container.Bind<ExitGameSignals>().To<ExitGameSignals>().AsSingle();
			Container.Bind<CompleteWindowSignals>().To<CompleteWindowSignals>().AsSingle();
		}

		private void InstallPrefabs()
		{
			
		}

		private void InstallHelpers()
		{
			
		}

		private void InstallManagers()
		{
			// No scope is given, so each injection of UIRoot runs GetRoot again and searches the
			// scene for the first active UIRoot.
			Container.Bind<UIRoot>().FromMethod(GetRoot);
			Container.Bind<PrefabFactory>().To<PrefabFactory>().AsSingle();
			Container.Bind<ProgressReward>().To<ProgressReward>().AsSingle();
			Container.Bind<ColorTones>().To<ColorTones>().AsSingle();
			// Each controller is bound three ways: as IInitializable and IDisposable so the
			// scene's initialize and dispose passes call it, and as itself for direct injection.
			Container.Bind<IInitializable>().To<PaletteController>().AsSingle();
			Container.Bind<IDisposable>().To<PaletteController>().AsSingle();
			Container.Bind<PaletteController>().To<PaletteController>().AsSingle();
			Container.Bind<IInitializable>().To<OptionPanelController>().AsSingle();
			Container.Bind<IDisposable>().To<OptionPanelController>().AsSingle();
			// NonLazy makes the container create the controller at startup even when nothing
			// injects it.
			Container.Bind<OptionPanelController>().To<OptionPanelController>().AsSingle().NonLazy();
			Container.Bind<IInitializable>().To<ExitGameController>().AsSingle();
			Container.Bind<IDisposable>().To<ExitGameController>().AsSingle();
			Container.Bind<ExitGameController>().To<ExitGameController>().AsSingle().NonLazy();
			Container.Bind<IInitializable>().To<CompleteWindowController>().AsSingle();
			Container.Bind<IDisposable>().To<CompleteWindowController>().AsSingle();
			Container.Bind<CompleteWindowController>().To<CompleteWindowController>().AsSingle().NonLazy();
		}

		private UIRoot GetRoot(InjectContext context)
		{
			return FindObjectOfType<UIRoot>();
		}
	}
}
