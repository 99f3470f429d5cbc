/*
 * Checks the module's startup and unload. The class constructor brings the module to its
 * initialized state, and ModuleUninitializer runs the domain's exit list in reverse and resets
 * that state. The tests also cover load-failure messages, GUID conversion and the exception
 * filter.
 */
using System;
using System.Runtime.CompilerServices;
using Xunit;

public unsafe class StartTests
{
    /// <summary>
    /// Each exit function appends its digit, so the string records the order in which they ran.
    /// </summary>
    static string exits = "";

    static void FirstRegistered() => exits += "1";

    static void SecondRegistered() => exits += "2";

    [Fact]
    public void StartsOnceAndUnloadsThroughTheUninitializer()
    {
        RuntimeHelpers.RunClassConstructor(typeof(Module1).TypeHandle);
        Assert.Equal(1, Module1.loadedModuleCount);
        Assert.Equal(1, Module1.domainInitialized);
        Assert.True(Module1.isDefaultDomain);
        Assert.True(Module1.IsDefaultDomainStarted());
        Assert.False(Module1.NeedsInitialization());
        Assert.Equal(__scrt_native_startup_state.initialized, Module1.__scrt_current_native_startup_state);
        Assert.Equal(CrtImplementationDetails.Progress.Finished, Module1.azo);

        // The list holds two function pointers; begin and end mark the range, with end one past
        // the second.
        void** exitList = (void**)Module1.@new(16);
        exitList[0] = (delegate*<void>)&FirstRegistered;
        exitList[1] = (delegate*<void>)&SecondRegistered;
        Module1.__onexitbegin_app_domain = exitList;
        Module1.__onexitend_app_domain = exitList + 2;
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.SingletonDomainUnload(null, EventArgs.Empty);
        // The second unload finds no handlers left, so nothing runs twice.
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.SingletonDomainUnload(null, EventArgs.Empty);

        // "21" shows that the later registration ran first and that each ran once.
        Assert.Equal("21", exits);
        Assert.Equal(1, Module1.domainUninitialized);
        Assert.Equal(0, Module1.loadedModuleCount);
        Assert.True(Module1.__onexitbegin_app_domain == null);
        Assert.Equal(__scrt_native_startup_state.uninitialized, Module1.__scrt_current_native_startup_state);
        Assert.False(Module1.nativeInitialized);
        Assert.False(Module1.nativeExitPending);
    }

    [Fact]
    public void LoadFailuresReportTheRecordedStep()
    {
        CrtImplementationDetails.LanguageSupport support;
        Module1.ConstructLanguageSupport(&support);
        // InitializeDefaultAppDomain records, in the gcroot at +0, the message a failure in that
        // step reports; it is read back before the support object is destroyed.
        Module1.InitializeDefaultAppDomain(&support);
        string message = Module1.GetGcRootTarget((gcroot*)&support);
        Module1.DestroyLanguageSupport(&support);
        var cause = new InvalidOperationException("cause");
        var failure = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Module1.ThrowModuleLoadException(message, cause));
        Assert.Equal("The C++ module failed to load while attempting to initialize the default appdomain.\n", failure.Message);
        // The recorded message becomes the exception's message, and the cause becomes its inner
        // exception.
        Assert.Same(cause, failure.InnerException);

        var nested = new InvalidOperationException("nested");
        var both = Assert.Throws<CrtImplementationDetails.ModuleLoadExceptionHandlerException>(() => Module1.ThrowNestedModuleLoadException(cause, nested));
        Assert.Same(cause, both.InnerException);
        Assert.Same(nested, both.NestedException);
    }

    [Fact]
    public void GuidAndExceptionFilter()
    {
        Guid guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
        byte* native = Native.Bytes(guid.ToByteArray());
        // The native 16 bytes are laid out as Guid.ToByteArray gives them, and ToGuid rebuilds an
        // equal value.
        Assert.Equal(guid, Module1.ToGuid((_GUID*)native));

        int* record = Native.Zeroed<int>(4);
        record[0] = 0x40000015;
        // This is a hand-built _EXCEPTION_POINTERS: its first word points at a record whose first
        // word is the code, and for this code the filter returns 0.
        int* pointers = Native.Zeroed<int>(8);
        pointers[0] = (int)record;
        Assert.Equal(0, Module1.TerminateOnCxxException((_EXCEPTION_POINTERS*)pointers));
    }
}
