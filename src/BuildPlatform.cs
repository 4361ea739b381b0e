/// <summary>
/// Explicit values keep stored or transmitted numbers stable; append new platforms instead of
/// renumbering.
/// </summary>
public enum BuildPlatform
{
    WebPlayer = 0,
    Standalones = 1,
    iPhone = 2,
    Android = 3,
    WP8 = 4,
}
