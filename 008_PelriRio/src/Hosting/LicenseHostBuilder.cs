/*
 * Builds a generic host around the license monitor. It checks the required arguments, creates a
 * notifier bound to a UI control, opens a state store and constructs the monitor service, then
 * registers those same instances as singletons. The notifier and service are also handed back
 * through out parameters, so the caller can subscribe to events and reach the service without
 * resolving them from the container.
 */
using System;
using KeyLib;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace PelriRio.Hosting
{
    public static class LicenseHostBuilder
    {
        public static IHost CreateHost(
            KeygenWrapper keygen,
            LicenseRuntimeConfig config,
            string machineId,
            string machineFingerprint,
            string? licenseKey,
            System.Windows.Forms.Control syncControl,
            out LicenseMonitorNotifier notifier,
            out LicenseMonitorService monitorService,
            string? stateDirectory = null,
            Func<bool>? isFatalExpiryExempt = null)
        {
            if (keygen is null)
            {
                throw new ArgumentNullException(nameof(keygen));
            }

            if (config is null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (string.IsNullOrWhiteSpace(machineId))
            {
                throw new ArgumentException("machineId cannot be null or empty", nameof(machineId));
            }

            if (syncControl is null)
            {
                throw new ArgumentNullException(nameof(syncControl));
            }

            var monitorNotifier = new LicenseMonitorNotifier(syncControl);
            notifier = monitorNotifier;

            // A null or blank stateDirectory falls back to the keygen's license path, so the state
            // store sits beside the license unless the caller overrides it.
            var directory = string.IsNullOrWhiteSpace(stateDirectory)
                ? keygen.LicensePath
                : stateDirectory;
            var stateStore = LicenseMonitorStateStore.Create(directory, machineFingerprint);
            var service = new LicenseMonitorService(
                keygen,
                config,
                monitorNotifier,
                stateStore,
                machineId,
                machineFingerprint,
                licenseKey,
                isFatalExpiryExempt);
            monitorService = service;

            return Host.CreateDefaultBuilder()
                .ConfigureServices(services =>
                {
                    services.AddSingleton(keygen);
                    services.AddSingleton(config);
                    services.AddSingleton<ILicenseMonitorNotifier>(monitorNotifier);
                    services.AddSingleton(stateStore);
                    // Registering the service as IHostedService makes the host start and stop it
                    // along with its own lifetime, so nothing runs until the returned host is
                    // started.
                    services.AddSingleton<IHostedService>(service);
                })
                .Build();
        }
    }
}
