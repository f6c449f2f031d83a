namespace com.honeywell.guardian.LocationDataService.localhost {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void StopSessionCompletedEventHandler(object sender, StopSessionCompletedEventArgs e);
}
