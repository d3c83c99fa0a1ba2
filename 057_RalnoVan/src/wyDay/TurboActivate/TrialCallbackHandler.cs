namespace wyDay.TurboActivate {
    /// <summary>
    /// Called whenever a product's trial expires.
    /// </summary>
    /// <param name="sender">TurboActivate</param>
    /// <param name="e">Trial status</param>
    public delegate void TrialCallbackHandler(object sender, StatusArgs e);
}
