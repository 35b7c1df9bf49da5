namespace Plugins_ { }
