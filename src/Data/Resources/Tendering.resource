<?xml version="1.0" encoding="utf-8"?>
<Resource>
  <ResourceItems>
    <Views>
      <View>
        <Actions>
          <IncludeActions>
            <Action>
              <CreditQueueBasedOnAssembly>
                <Queue><Assembly AssemblyName="Newtonsoft.Json" /></Queue>
              </CreditQueueBasedOnAssembly>
            </Action>
          </IncludeActions>
        </Actions>
      </View>
      <View>
        <Actions>
          <IncludeActions>
            <Action>
              <CreditQueueBasedOnAssembly>
                <Queue><Assembly AssemblyName="Newtonsoft.Json" /></Queue>
              </CreditQueueBasedOnAssembly>
            </Action>
          </IncludeActions>
        </Actions>
      </View>
    </Views>
    <ProcedureProfiles>
      <ProcedureProfile Name="ConcursoPublico" Description="Open procedure for any interested supplier" />
      <ProcedureProfile Name="AjusteDireto" />
    </ProcedureProfiles>
  </ResourceItems>
</Resource>
