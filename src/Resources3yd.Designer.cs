public class Resources3yd {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    public Resources3yd() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    public static global::System.Resources.ResourceManager RM {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("_3D_Printing_App.Resources", typeof(Resources3yd).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

}
