// The tests that play a module or a broker on loopback wait on thread-pool work; run in parallel
// under Mono, the pool starts that work late and their waits time out now and then.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
