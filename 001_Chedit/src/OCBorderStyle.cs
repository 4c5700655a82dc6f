namespace OCChart
{
    /// <summary>
    /// Border of the chart editor.
    /// </summary>
    public enum OCBorderStyle
    {
        /// <summary>No border.</summary>
        None,
        /// <summary>A rectangle drawn with the Border pen.</summary>
        Single,
        /// <summary>A sunken three-dimensional border.</summary>
        Fixed3D
    }
}
