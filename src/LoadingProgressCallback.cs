/// <summary>
/// Delivers state and progress together. The signature fixes no range for progress.
/// </summary>
public delegate void LoadingProgressCallback(ProgressState state, float progress);
