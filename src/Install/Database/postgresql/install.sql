-- Weltara TimeTracker tables for PostgreSQL: one table per entity, as the NHibernate mappings in Domain/ name them.

CREATE TABLE weltara_attributes (
    pk_id serial PRIMARY KEY,
    name varchar(255),
    enabled boolean,
    ordering integer
);

CREATE TABLE weltara_billableitems (
    pk_id serial PRIMARY KEY,
    item_for_type varchar(255),
    fk_invoice integer,
    fk_estimate integer,
    fk_billabletype integer,
    description text,
    unit_cost numeric,
    quantity integer,
    tax numeric,
    price numeric
);

CREATE TABLE weltara_billablemultipliers (
    pk_id serial PRIMARY KEY,
    type varchar(255),
    name varchar(255),
    percent numeric,
    active boolean,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_billablenotes (
    pk_id serial PRIMARY KEY,
    billable_type varchar(255),
    title varchar(255),
    notes text,
    is_custom boolean,
    active boolean,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_billabletypes (
    pk_id serial PRIMARY KEY,
    type_name varchar(255),
    description text,
    unit_cost numeric,
    default_quantity integer,
    fk_defaulttax integer,
    inventory_quantity integer,
    unique_name varchar(255),
    category_name varchar(255),
    fk_category integer,
    fk_issue integer,
    active boolean,
    inventory_date timestamp
);

CREATE TABLE weltara_clients (
    pk_id serial PRIMARY KEY,
    organization varchar(255),
    short_name varchar(255),
    fk_addresscontact integer,
    fk_contact integer,
    fk_issue integer
);

CREATE TABLE weltara_contacts (
    pk_id serial PRIMARY KEY,
    first_name varchar(255),
    last_name varchar(255),
    email varchar(255),
    phone varchar(255),
    address text,
    password varchar(255),
    fk_client integer,
    fk_issue integer,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_expenses (
    pk_id serial PRIMARY KEY,
    fk_project integer,
    fk_expensecode integer,
    fk_vendor integer,
    expense_date timestamp,
    unit_cost numeric,
    description text,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_expensecodes (
    pk_id serial PRIMARY KEY,
    full_name varchar(255),
    description text,
    markup_multiplier numeric,
    active boolean,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_invoices (
    pk_id serial PRIMARY KEY,
    fk_project integer,
    number varchar(255),
    invoice_date timestamp,
    po_number varchar(255),
    client_address text,
    discount_name varchar(255),
    discount_percent numeric,
    sent_status varchar(255),
    sent_date timestamp,
    sent_delivery varchar(255),
    fk_taxes integer,
    fk_terms integer,
    fk_notes integer,
    sub_total numeric,
    discount numeric,
    taxes numeric,
    total numeric,
    calculated_date timestamp,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_projects (
    pk_id serial PRIMARY KEY,
    short_name varchar(255),
    fk_client integer,
    fk_contactperson integer
);

CREATE TABLE weltara_servicetypes (
    pk_id serial PRIMARY KEY,
    short_name varchar(255),
    name varchar(255),
    description text,
    rate_per_hour numeric,
    active boolean,
    ordering integer,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_timeentries (
    pk_id serial PRIMARY KEY,
    fk_user integer,
    fk_project integer,
    fk_issue integer,
    fk_servicetype integer,
    work_date timestamp,
    minutes integer,
    notes text,
    created_date timestamp,
    fk_createdby integer
);

CREATE TABLE weltara_vendors (
    pk_id serial PRIMARY KEY,
    short_name varchar(255),
    full_name varchar(255),
    contact_info text,
    account_info text,
    fk_issue integer,
    active boolean,
    created_date timestamp,
    fk_createdby integer
);
