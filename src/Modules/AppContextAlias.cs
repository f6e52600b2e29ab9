// Modules.App.Context.AppContext is meant wherever the app's files name AppContext; without this
// alias the name clashes with System.AppContext in the files that also use System.
global using AppContext = Modules.App.Context.AppContext;
