/*
 * Zenject installer for the coloring scene. It binds the scene's mesh filter, camera and render
 * texture, plus a mesh and a collection id, each to the one class that consumes it. It also
 * registers the coloring services as single instances. InstallBindings runs the signal, prefab and
 * manager steps in that order, and the signal step binds nothing.
 */
using Torrotro.Coloring.Assets;
using UnityEngine;
using Zenject;

namespace Torrotro.Coloring.Playing
{
    public class ColoringInstaller : MonoInstaller
    {
        [SerializeField] private MeshFilter _meshFilter;
        [SerializeField] private Camera _camera;
        [SerializeField] private RenderTexture _renderTexture;
        
        public override void InstallBindings()
        {
            InstallSignals();
            InstallPrefabs();
            InstallManagers();
        }

        private void InstallSignals()
        {

        }

        private void InstallPrefabs()
        {
            // Each WhenInjectedInto limits the binding to one consumer, so a plain MeshFilter,
            // Camera, RenderTexture or string requested anywhere else is not supplied by these
            // methods.
            Container.Bind<MeshFilter>().FromMethod(GetMeshFilter).WhenInjectedInto<Canvas>();
            Container.Bind<Camera>().FromMethod(GetCamera).WhenInjectedInto<CanvasRenderer>();
            Container.Bind<RenderTexture>().FromMethod(GetRenderTexture).WhenInjectedInto<CanvasRenderer>();
            Container.Bind<MeshAsset>().FromMethod(GetMeshAsset).WhenInjectedInto<Canvas>();
            Container.Bind<string>().FromMethod(GetCollectionId).WhenInjectedInto<CanvasSave>();
        }

        private void InstallManagers()
        {
            // AsSingle hands every consumer in this container the same instance, so the tools and
            // the engine all share one Canvas and one CanvasController.
            Container.Bind<Canvas>().To<Canvas>().AsSingle();
            Container.Bind<CanvasController>().To<CanvasController>().AsSingle();
            Container.Bind<CanvasRenderer>().To<CanvasRenderer>().AsSingle();
            Container.Bind<CanvasSave>().To<CanvasSave>().AsSingle();
            Container.Bind<Tools.FloodFill>().To<Tools.FloodFill>().AsSingle();
            Container.Bind<Tools.History>().To<Tools.History>().AsSingle();
            Container.Bind<Tools.Pipette>().To<Tools.Pipette>().AsSingle();
            Container.Bind<ColoringEngine>().To<ColoringEngine>().AsSingle();
        }

        private MeshFilter GetMeshFilter(InjectContext context)
        {
            return _meshFilter;
        }

        private Camera GetCamera(InjectContext context)
        {
            return _camera;
        }

        private RenderTexture GetRenderTexture(InjectContext context)
        {
            return _renderTexture;
        }

        /// <summary>
        /// Runs when Canvas is built. Besides producing the mesh, it reports the picture to
        /// analytics and adds it to the saved in-progress list before unpacking the mesh with 1f.
        /// </summary>
        private MeshAsset GetMeshAsset(InjectContext context)
        {
            var picture = DLC.GameState.Picture;
            PackedMesh packedMesh = PackedMesh.Read(picture.VectorPath);
            Advertise.AnalyticsManager.Image(picture.PictureSetAlias, picture.ImageFileIndex);
            PicturesInProgress inProgress = PicturesInProgress.Load();
            inProgress.Add(picture.PictureSetAlias, picture.ImageFileIndex);
            inProgress.Save();
            return packedMesh.Unpack(1f);
        }

        /// <summary>
        /// CanvasSave receives the current picture's File value as its collection id.
        /// </summary>
        private string GetCollectionId(InjectContext context)
        {
            return DLC.GameState.Picture.File;
        }
    }
}
