/*
 * Saves and restores links from components to external assets using four parallel lists, where
 * index i in each list describes one dependency. StoreDependence fills the host, field and path
 * lists but not DependenceAssetList. RestoreDependence walks the entries and gives each asset to
 * its host, picking the target by component type or, failing that, by reflection on the named
 * field. With isTest set it only reports whether any assignment would happen.
 * StartTestStoreDependence resets the cursor that TestStoreDependence moves from call to call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A marker attribute that can go only on fields and carries no data.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UnbindDependenceAttribute : System.Attribute 
{
	public UnbindDependenceAttribute() 
	{

	}
}


/// <summary>
/// ExecuteInEditMode makes this component's lifecycle also run in the editor, outside play mode.
/// </summary>
[ExecuteInEditMode]
public class LavaBundleHelper : MonoBehaviour 
{
	/// <summary>
	/// The cursor into the stored entries used by TestStoreDependence.
	/// </summary>
	private int	testIndex = 0;

	public List<UnityEngine.Object>		DependenceHostList		= new List<UnityEngine.Object>();
	public List<string>					DependenceHostFieldList	= new List<string>();
	public List<string>					DependenceAssetPathList	= new List<string>();
	public List<UnityEngine.Object>		DependenceAssetList		= new List<UnityEngine.Object>();

	/// <summary>
	/// Iterates up to the shortest of the host, field and asset lists. If the target is empty, or
	/// isOverwrite is set, the matching branch assigns the asset and moves to the next entry.
	/// Otherwise the entry falls through to later type checks and finally to reflection. With
	/// isTest, the first entry that would be assigned returns true and nothing is changed. Without
	/// isTest the method always returns false.
	/// </summary>
	public bool RestoreDependence( bool isOverwrite = false, bool onlyLoadFromInResources = false, bool isTest = false )
	{
		for ( int i = 0; i < DependenceHostList.Count && i < DependenceHostFieldList.Count && i < DependenceAssetList.Count; ++i )
		{
			UnityEngine.Object host = DependenceHostList[i];
			string field = DependenceHostFieldList[i];

			UnityEngine.Object asset;
			if ( DependenceAssetList[i] == null )
            {

            }
			else
			{
				asset = DependenceAssetList[i];

				if ( host == null || asset == null ) continue;
				UISprite uiSprite = host as UISprite;
				if ( uiSprite != null )
				{
					if ( uiSprite.atlas == null || isOverwrite )
					{
						if ( isTest ) { return true; }
						// The atlas asset is expected to be a GameObject carrying a UIAtlas
						// component.
						UIAtlas uiAtlas = ( asset as GameObject ).GetComponent<UIAtlas>();
						uiSprite.atlas = uiAtlas;

						continue;
					}
				}

				UILabel uiLabel = host as UILabel;
				if ( uiLabel != null )
				{
					// A label counts as empty only when it has neither kind of font. A Font asset
					// becomes the true-type font, and a GameObject asset supplies its UIFont as
					// the bitmap font.
					if ( ( uiLabel.bitmapFont == null && uiLabel.trueTypeFont == null ) || isOverwrite )
					{
						Font font = asset as Font;
						if ( font != null )
						{
							if ( isTest ) { return true; }
							uiLabel.trueTypeFont = font;
							continue;
						}
						else 
						{
							GameObject go = asset as GameObject;
							if ( go != null )
							{
								if ( isTest ) { return true; }
								UIFont uiFont = go.GetComponent<UIFont>();
								uiLabel.bitmapFont = uiFont;
								continue;

							}

						}

					}
				}

				Animator animator = host as Animator;
				if ( animator != null )
				{
					// An empty field name targets the controller. "avatar" copies the avatar from
					// an Animator on the asset GameObject.
					if ( string.IsNullOrEmpty( field ) )
					{
						if ( animator.runtimeAnimatorController == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							animator.runtimeAnimatorController = asset as RuntimeAnimatorController;
							continue;
						}
					}
					else if ( field == "avatar" )
					{
						if ( animator.avatar == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							GameObject go = asset as GameObject;
							if ( go != null )
							{
								Animator animatorAsset = go.GetComponent<Animator>();
								if ( animatorAsset != null )
								{
									animator.avatar = animatorAsset.avatar;
								}
							}
							// This continue runs even if the asset had no Animator, so once this
							// branch is taken the entry never reaches reflection.
							continue;
						}
					}
				}

				SkinnedMeshRenderer skinMeshRenderer = host as SkinnedMeshRenderer;

				if ( skinMeshRenderer != null )
				{
					// An empty field name targets the material. "mesh" takes the shared mesh of
					// the first SkinnedMeshRenderer in the asset, including inactive children.
					if ( string.IsNullOrEmpty( field ) )
					{
						if ( skinMeshRenderer.sharedMaterial == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							skinMeshRenderer.sharedMaterial = asset as Material;
							continue;
						}
					}
					else if ( field == "mesh" )
					{
						if ( skinMeshRenderer.sharedMesh == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							
							GameObject go = asset as GameObject;
							if ( go != null )
							{
								SkinnedMeshRenderer[] skinMeshRendererAssetList = go.GetComponentsInChildren<SkinnedMeshRenderer>( true );
								if (skinMeshRendererAssetList.Length > 0)
								{
									skinMeshRenderer.sharedMesh = skinMeshRendererAssetList[0].sharedMesh;
								}
							}

							continue;
						}

					}
				}

				MeshRenderer meshRenderer = host as MeshRenderer;
				if ( meshRenderer != null )
				{
					if ( meshRenderer.sharedMaterial == null || isOverwrite )
					{
						if ( isTest ) { return true; }
						meshRenderer.sharedMaterial = asset as Material;
						continue;
					}				
				}

				MeshFilter meshFilter = host as MeshFilter;
				if ( meshFilter != null )
				{
					if ( meshFilter.sharedMesh == null || isOverwrite )
					{
						if ( isTest ) { return true; }
						GameObject go = asset as GameObject;
						if ( go != null )
						{
							MeshFilter meshFilterAsset = go.GetComponent<MeshFilter>();
							if ( meshFilterAsset != null )
							{
								meshFilter.sharedMesh = meshFilterAsset.sharedMesh;
							}
						}

						continue;
					}
				}

				UITexture uiTexture = host as UITexture;
				if ( uiTexture != null )
				{
					 if ( uiTexture.mainTexture == null || isOverwrite )
					{
						if ( isTest ) { return true; }
						uiTexture.mainTexture = asset as Texture;
						continue;
					}				
				}

				ParticleSystem particleHost = host as ParticleSystem;
				if ( particleHost != null )
				{
					// "sharedMaterial" or an empty name sets the renderer material. The "mesh"
					// branch has no continue, so the entry goes on into the checks below.
					if ( field == "sharedMaterial" || string.IsNullOrEmpty( field ) )
					{
						if ( particleHost.renderer.sharedMaterial == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							particleHost.renderer.sharedMaterial = asset as Material;
							continue;
						}
					}
					if ( field == "mesh" )
					{
						ParticleSystemRenderer particleSystemRender = particleHost.renderer as ParticleSystemRenderer;
						if ( particleSystemRender != null )
						{
							if ( particleSystemRender.mesh == null || isOverwrite )
							{
								if ( isTest ) { return true; }
								GameObject go = asset as GameObject;
								if ( go != null )
								{
									MeshFilter meshFilterAsset = go.GetComponent<MeshFilter>();
									if ( meshFilterAsset != null )
									{
										particleSystemRender.mesh = meshFilterAsset.sharedMesh;
									}							
								}																			
							}						
						}


					}

				}

				// Handled the same way as a ParticleSystem host, through this host's renderer.
				NcParticleSystem ncParticleHost = host as NcParticleSystem;
				if ( ncParticleHost != null )
				{
					if ( field == "sharedMaterial" || string.IsNullOrEmpty( field ) )
					{
						if ( ncParticleHost.renderer.sharedMaterial == null || isOverwrite )
						{
							if ( isTest ) { return true; }
							ncParticleHost.renderer.sharedMaterial = asset as Material;
							continue;
						}
					}
					if ( field == "mesh" )
					{
						ParticleSystemRenderer particleSystemRender = ncParticleHost.renderer as ParticleSystemRenderer;
						if ( particleSystemRender != null )
						{
							if ( particleSystemRender.mesh == null || isOverwrite )
							{
								if ( isTest ) { return true; }
								GameObject go = asset as GameObject;
								if ( go != null )
								{
									MeshFilter meshFilterAsset = go.GetComponent<MeshFilter>();
									if ( meshFilterAsset != null )
									{
										particleSystemRender.mesh = meshFilterAsset.sharedMesh;
									}							
								}																			
							}						
						}


					}

				}

				//最终处理，靠变量名子反射处理
				if ( !string.IsNullOrEmpty( field ) )
				{
					// GetField with only a name finds public fields only, so a non-public field
					// name leaves the entry untouched.
					FieldInfo fieldInfo = host.GetType().GetField( field );
					object fieldValue = fieldInfo == null ? null : fieldInfo.GetValue( host );
					if ( fieldInfo != null )
					{
						// Equals(null) also treats a destroyed UnityEngine.Object as empty, since
						// that type overrides equality.
						if( fieldValue == null || fieldValue.Equals( null ) || isOverwrite )
						{
							if ( isTest ) 
							{ 
								return true;
							}

							// SetValue throws when the asset cannot be assigned to the field's
							// type. The exception is logged and the loop continues.
							try
							{
								//拉取
								fieldInfo.SetValue(host, asset);
							}catch (Exception e)
							{
								Debug.LogError( e.ToString() );
							}
						}
					}

				}
			}
		}
		return false;
	}

    /// <summary>
    /// A null fieldName selects the default target for each component type. RestoreDependence sees
    /// this entry only once DependenceAssetList also reaches this index.
    /// </summary>
    protected void StoreDependence(string assetpath, UnityEngine.Object host, string fieldName = null)
    {
		DependenceAssetPathList.Add( assetpath );
        DependenceHostList.Add( host );
        DependenceHostFieldList.Add( fieldName );	
    }

	/// <summary>
	/// Each call advances testIndex, and the method returns true only when assetpath is non-empty.
	/// With an empty path it returns false. Within the stored entries it steps the cursor back when
	/// the stored host has a different instance ID, or when both field names are set and differ.
	/// For example, with stored hosts [A, B]: an empty-path call with host A leaves the cursor at
	/// 1, and a following call with host C moves it back to 1.
	/// </summary>
	protected bool TestStoreDependence( string assetpath, UnityEngine.Object host, string fieldName = null )
	{
		int index = testIndex++;
		if ( DependenceAssetPathList.Count <= index )
		{
			if ( !string.IsNullOrEmpty( assetpath ) )
			{
				return true;
			}

			return false;
		}

		if ( !string.IsNullOrEmpty( assetpath ) )
		{
			return true;
		}

		if ( DependenceHostList[index].GetInstanceID() == host.GetInstanceID() )
		{
			if ( !string.IsNullOrEmpty( DependenceHostFieldList[index] ) && !string.IsNullOrEmpty( fieldName ) && DependenceHostFieldList[index] != fieldName )
			{
				testIndex--;
				return false;
			}
			else
			{
				return false;
			}

		}
		else
		{
			testIndex--;
			return false;
		}

	}

	protected void StartTestStoreDependence()
	{
		testIndex = 0;
	}

}




namespace Quaterex.ProjectM.Core
{   
    /// <summary>
    /// Splits a path at its last '#'. "ui/common#icon" gives atlasPath "ui/common" and spriteName
    /// "icon", and "a#b#c" gives "a#b" and "c". A path without '#' throws.
    /// </summary>
    public class SpriteInfo
    {
        private const char splitChar = '#';
        public SpriteInfo( string path )
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError("Invalid sprite path.");
            }

            int index = path.LastIndexOf(  splitChar  );
            if ( index < 0 )
            {
                throw new System.Exception("invalid sprite path " + path);
            }

            atlasPath = path.Substring(0, index);
            spriteName = path.Substring(index + 1, path.Length - index - 1);
        }

        public string atlasPath{ get; protected set; }
        public string spriteName{ get; protected set; }

        /// <summary>
        /// Not set by the constructor.
        /// </summary>
        public UIAtlas atlas{ get; set; }

     }
}
