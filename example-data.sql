-- Example data for the start: users, a client, projects, issues, section settings and the lists
-- that the time entry and invoice views choose from.
INSERT INTO cuyahoga_user (userid, username) VALUES (1, 'admin'), (2, 'jane');
SELECT setval('cuyahoga_user_userid_seq', 2);

-- Section 1 uses the issue tracker of section 2; section 2 does not.
INSERT INTO cuyahoga_sectionsetting (sectionid, name, value) VALUES (1, 'ISSUETRACKER_SECTION', '2');

INSERT INTO weltara_clients (organization, short_name, fk_addresscontact, fk_contact, fk_issue)
VALUES ('Acme Corporation, 1 Main Street, Springfield', 'ACME', -1, -1, -1);

INSERT INTO weltara_projects (short_name, fk_client, fk_contactperson) VALUES ('ACMEWEB', 1, -1), ('INTERNAL', -1, -1);

INSERT INTO issuetracker_issues (fk_project, title, closed) VALUES
    (1, 'Login page times out', false),
    (1, 'Add invoice export', false),
    (1, 'Old logo on the front page', true),
    (2, 'Update the office wiki', false);

INSERT INTO weltara_servicetypes (short_name, name, description, rate_per_hour, active, ordering, created_date, fk_createdby) VALUES
    ('DEV', 'Development', 'Programming and testing', 60, true, 1, now(), 1),
    ('CONS', 'Consulting', 'Meetings and advice', 90, true, 2, now(), 1),
    ('OLD', 'Retired service', 'No longer offered', 40, false, 3, now(), 1);

INSERT INTO weltara_billablemultipliers (type, name, percent, active, created_date, fk_createdby)
VALUES ('TAX', 'Sales tax 8%', 8, true, now(), 1);

INSERT INTO weltara_billablenotes (billable_type, title, notes, is_custom, active, created_date, fk_createdby) VALUES
    ('NOTE', 'Thank you', 'Thank you for your business.', false, true, now(), 1),
    ('TERMS', 'Net 30', 'Payment is due within 30 days.', false, true, now(), 1);

INSERT INTO weltara_billabletypes (type_name, description, unit_cost, default_quantity, fk_defaulttax, inventory_quantity, fk_category, fk_issue, active, inventory_date)
VALUES ('Hosting', 'Monthly web hosting', 25, 12, 0, 0, 0, 0, true, now());
