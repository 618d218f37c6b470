// WinForms dialogs, the document and the plug-in's settings are shared state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
