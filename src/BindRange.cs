using UnityEngine;

/*
 * 绑定范围
 * InChildren  孩子    
 * InSamePrefab  相同prefab
 * InHierarchy  层级（树）
 * InProject  项目（所有加载过的prefab）
 */
public enum BindRange
{
    /// <summary>
    /// Scope searched when resolving an AutoBind target, from the object's children out to every
    /// loaded prefab in the project.
    /// </summary>
    InChildren,
    InSamePrefab,
    InHierarchy,
    InProject,
}
