-- Rows that the platform's other systems own and the loader only reads.
create table if not exists entity (id bigint primary key, type text not null, data jsonb not null);

insert into entity (id, type, data) values
  (1, 'AlneDex.Entities.Marketplace.References.CompanyRef', '{"Id": 1, "Code": "100000001"}'),
  (2, 'AlneDex.Entities.Marketplace.References.CompanyRef', '{"Id": 2, "Code": "200000032"}'),
  (3, 'AlneDex.Entities.Marketplace.References.CompanyRef', '{"Id": 3, "Code": "200020031"}'),
  (4, 'AlneDex.Entities.Marketplace.References.UserRef', '{"Id": 4, "Code": "1000001", "DisplayName": "Ana Compradora"}'),
  (5, 'AlneDex.Entities.Marketplace.References.UserRef', '{"Id": 5, "Code": "1000181", "DisplayName": "Rui Fornecedor"}'),
  (6, 'AlneDex.Entities.Marketplace.References.UserRef', '{"Id": 6, "Code": "1030081", "DisplayName": "Inês Fornecedora"}'),
  (7, 'AlneDex.Entities.Marketplace.Administration.MarketplaceConfigurationGenerated', '{"Id": 7, "Code": "MKT1"}'),
  (8, 'AlneDex.Services.Community.Contracts.Administration.Market', '{"Id": 8, "MarketCode": "PT", "Active": true}'),
  (9, 'AlneDex.Services.Community.Contracts.Administration.Market', '{"Id": 9, "MarketCode": "ES", "Active": false}')
on conflict (id) do nothing;
