/*
 * Checks the three ways script extension providers reach a driver: scanning the assemblies of a
 * folder, loading them from a named assembly, and passing instances straight to the driver
 * factories. The two provider classes below exist only so that the scan has something to find.
 */
using System;
using System.IO;
using System.Linq;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    /// <summary>
    /// An empty implementation whose only role is to be discovered in this test assembly.
    /// </summary>
    public class TestScriptExtensionProvider : IScriptExtensionProvider
    {
    }

    /// <summary>
    /// The scans return only the concrete provider, so abstract implementations are skipped.
    /// </summary>
    public abstract class AbstractScriptExtensionProvider : IScriptExtensionProvider
    {
    }

    public class ScriptExtensionTests
    {
        [Fact]
        public void ProvidersAreFoundInTheAssembliesOfAFolder()
        {
            var providers = ScriptingFactory.SearchScriptExtensionInAssemblies(AppDomain.CurrentDomain.BaseDirectory);
            Assert.Single(providers.OfType<TestScriptExtensionProvider>());

            // A new folder with a GUID name is certain to be empty, so the scan must return
            // nothing.
            var emptyFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Assert.Empty(ScriptingFactory.SearchScriptExtensionInAssemblies(emptyFolder));
        }

        [Fact]
        public void ProvidersAreCreatedFromAnAssembly()
        {
            var providers = ScriptResource.GetScriptProvidersFromAssembly("PalPlusDriver.Tests", null, false);
            Assert.IsType<TestScriptExtensionProvider>(Assert.Single(providers));

            var missing = ScriptResource.GetScriptProvidersFromAssembly("NotLoaded", "missing.dll", true);
            // The missing file surfaces only when the result is enumerated, so the lookup is
            // deferred.
            Assert.Throws<FileNotFoundException>(() => missing.ToList());
        }

        [Fact]
        public void ProvidersReachTheScriptApiOfTheDriver()
        {
            var provider = new TestScriptExtensionProvider();
            using (var driver = ScriptingFactory.CreateDriver("extensions", new[] { provider }))
            using (var server = ScriptingFactory.CreateServerDriver("extensions server", new[] { provider }))
            {
                // The client and the server driver both hold the very instance that was passed in.
                Assert.Same(provider, ((PalPlusDriver)driver).ScriptApi.ScriptExtensions.Single());
                Assert.Same(provider, ((PalPlusDriver)server).ScriptApi.ScriptExtensions.Single());
            }
        }
    }
}
