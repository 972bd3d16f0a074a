/*
 * Builds the store's section and item UI from DLC content. Init runs once: it subscribes to cover
 * and fetch events, then CreateSections clears old sections, sorts the content's sections and adds
 * one section object per section. Each section is filled with banner or package items, empty ones
 * are hidden, and the table is laid out a fixed step later. The packages list is shared state: it
 * is refilled on each build and read by UpdateList and by updatePackageCover, which refreshes
 * items whose cover the loader reports ready.
 */
using System ;
using System . Collections . Generic ;
using UnityEngine ;

namespace PuzzleGame . Game . UI {
    public class StoreBuilder : MonoBehaviour {
        public System . Action OnStoreBuilded ;

        [ SerializeField]

        private UITable packageSectionsHolder ;

        [ SerializeField]

        private UIScrollView packageSectionScroll ;

        private List < DLC . StoreSection > sections = new List < DLC . StoreSection > ( ) ;

        private List < PackageBehavior > packages = new List < PackageBehavior > ( ) ;

        private List < BannerBehaviour > banners = new List < BannerBehaviour > ( ) ;

        private Dictionary < string , NGUI . UI . PackageItem > buildedPackages ;

        private bool isInit ;

        public static StoreBuilder Instance ;

        /// <summary>
        /// Guarded by isInit, so later calls do nothing; Instance is only assigned here, so it
        /// stays null until the first call.
        /// </summary>
        public void Init ( ) {
            if ( ! isInit ) {
                buildedPackages = new Dictionary < string , NGUI . UI . PackageItem > ();
                DLC . ContentLoader . OnCoverReady += updatePackageCover ;
                // Fetch completion is only awaited when a fetch is running on expired content; on
                // either outcome OnFetchCompleted rebuilds every section.
                if ( DLC . ContentLoader . IsFetching && DLC . ContentLoader . IsExpired ) DLC . ContentLoader . OnFetchCompleted += OnFetchCompleted ;
                CreateSections ();
                Instance = this ;
                isInit = true ;
            }
        }

        private void CreateSections ( ) {
            // Runs before SectionAdd so the section list is read after this removal.
            DLC . Content . Instance . RemovePreCompiledContentFromInstance ();
            SectionAdd ();
            ForEachPackageHolder ();
            ForEachSection ();
            Reposition ();
        }

        private void CreateFalseSections ( ) { CreateSections (); }

        private void SectionAdd ( ) {
            sections . Clear ();
            sections . AddRange ( DLC . Content . Instance . StoreSections . Values );
            // Uses the sections' default comparison, so display order comes from StoreSection
            // ordering rather than dictionary order.
            sections . Sort ();
        }

        private void ForEachPackageHolder ( ) {
            // Only children carrying SectionBehaviour are destroyed; any other child of the holder
            // stays. Destroy is deferred by Unity, so the old objects still exist until the
            // frame's update ends.
            packages . Clear ();
            foreach ( Transform child in packageSectionsHolder . transform ) {
                if ( child . gameObject . GetComponent < SectionBehaviour > () != null ) {
                    Destroy ( child . gameObject );
                }
            }
        }

        private void ForEachSection ( ) {
            foreach ( DLC . StoreSection section in sections ) {
                var uiSection = AddSectionBehaviour ( section );
                uiSection . SetSectionProperties (
                    section . Name ,
                    section . AlwaysShowInFilter ,
                    section . ContentType );
                CreatePackages ( uiSection , section );
                CheckEmptySections ( uiSection );
            }
        }

        private SectionBehaviour AddSectionBehaviour ( DLC . StoreSection section ) {
            var uiSectionObj = NGUITools . AddChild (
                packageSectionsHolder . gameObject ,
                getSectionPrefabBySectionType ( section . ContentType )
            );
            uiSectionObj . name = section . SectionUIObjectName;
            return uiSectionObj . GetComponent < SectionBehaviour > ();
        }

        /// <summary>
        /// Visible only when itemsList has at least one child at this point, counting any child
        /// still pending destruction.
        /// </summary>
        private void CheckEmptySections ( SectionBehaviour section ) {
            if ( section . itemsList . childCount > 0 ) section . gameObject . SetActive ( true );
            else section . gameObject . SetActive ( false );
        }

        private void Reposition ( ) { StartCoroutine ( RepositionCoroutine () ); }

        /// <summary>
        /// Waits for a fixed-update step so the table is laid out after the objects passed to
        /// Destroy during the rebuild are gone, then resets the scroll position.
        /// </summary>
        private System . Collections . IEnumerator RepositionCoroutine ( ) {
            yield return new WaitForFixedUpdate ();
            packageSectionsHolder . Reposition ();
            packageSectionScroll . ResetPosition ();
        }

        /// <summary>
        /// BANNER sections get the banner section prefab; every other content type gets the set
        /// section prefab.
        /// </summary>
        private GameObject getSectionPrefabBySectionType ( DLC . StoreSectionContentType type ) {
            return PrefabsManager . LoadPrefab ( type == DLC . StoreSectionContentType . BANNER ? PrefabsManager . PREFABS_FEATURES . STORE_BANNER_SECTION : PrefabsManager . PREFABS_FEATURES . STORE_SET_SECTION );
        }

        /// <summary>
        /// Clears the section's items, then adds one item per non-null banner, or per non-null set
        /// whose ShouldBeDisplayed is true. A missing cover is requested before the item is
        /// created, and its arrival is handled later through updatePackageCover.
        /// </summary>
        public void CreatePackages ( SectionBehaviour uiSection , DLC . StoreSection section ) {
            foreach ( Transform child in uiSection . itemsList ) {
                GameObject.Destroy ( child . gameObject );
            }
            if ( section . ContentType == DLC . StoreSectionContentType . BANNER ) {
                foreach ( DLC . StoreBanner banner in section . Banners ) {
                    if ( banner != null ) {
                        if ( ! banner . isCoverAvailable )
                            DLC . ContentLoader . RequestMainCover ( banner );
                        AddSetToRow ( banner , uiSection . itemsList );
                    }
                }
            } else {
                foreach ( DLC . PictureSet set in section . PictureSets ) {
                    if ( set != null && set . ShouldBeDisplayed ) {
                        if ( ! set . IsCoverAvailable )
                            DLC . ContentLoader . RequestMainCover ( set );
                        AddSetToRow ( set , uiSection . itemsList );
                    }
                }
            }

            uiSection . Reposition ();
        }

        /// <summary>
        /// Refreshes the icon of every package item created since the last rebuild.
        /// </summary>
        public void UpdateList ( ) {
            foreach ( PackageBehavior p in packages ) {
                p . setPackageIcon ();
            }
        }

        private PackageBehavior AddSetToRow ( DLC . PictureSet set , Transform row ) {
            var packageAssetsObj = NGUITools . AddChild (
                row . gameObject ,
                PrefabsManager . LoadPrefab ( PrefabsManager . PREFABS_FEATURES . STORE_PACKAGE_ITEM )
            );
            var packageBehavior   = packageAssetsObj . GetComponent < PackageBehavior > ();
            // Every item of the current build is kept here, so UpdateList reaches each one.
            packages . Add( packageBehavior );
            // The set's status is refreshed before it is handed to the item.
            set . UpdateStatus ();
            packageBehavior . SetPackageInfo ( set );
            return packageBehavior;
        }

        private BannerBehaviour AddSetToRow ( DLC . StoreBanner banner , Transform row ) {
            var bannerAssetsObj = NGUITools . AddChild (
                row . gameObject ,
                PrefabsManager . LoadPrefab ( PrefabsManager . PREFABS_FEATURES . STORE_BANNER_ITEM )
            );
            var bannerBehavior = bannerAssetsObj . GetComponent < BannerBehaviour > ();
            banners . Add( bannerBehavior );
            bannerBehavior . SetPackageInfo ( banner );
            return bannerBehavior;
        }

        /// <summary>
        /// CreateFalseSections only calls CreateSections, so both outcomes rebuild the store from
        /// current content.
        /// </summary>
        private void OnFetchCompleted ( bool isCompleted ) {
            if(isCompleted)
                CreateSections ();
            else
                CreateFalseSections();
        }

        private void OnDestroy ( ) {
            // The loader's events are reached through its type, so handlers left attached would
            // outlive this component; removing OnFetchCompleted is harmless even when Init never
            // added it.
            DLC . ContentLoader . OnCoverReady -= updatePackageCover ;
            DLC . ContentLoader . OnFetchCompleted -= OnFetchCompleted ;
        }

        /// <summary>
        /// Every package whose texture path equals the reported path is refreshed, so a shared
        /// cover updates all its items; banner items are not checked.
        /// </summary>
        private void updatePackageCover ( string CoverPath ) {
            foreach( var p in packages ) {
                if ( p . getTexturePath () == CoverPath ) {
                    p . UpdateCoverSprite ();
                }
            }
        }
    }
}
